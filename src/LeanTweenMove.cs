/*
 * Animates a UI element each time it is enabled: it fades from opaque to clear and slides to
 * YAxisEndVal. It then snaps back to (XAxisVal, YAxisStartVal) and deactivates, so the next enable
 * replays the same motion.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeanTweenMove : MonoBehaviour
{

    private RectTransform elementRect;
    public float YAxisStartVal;
    public float YAxisEndVal;
    public float XAxisVal;
    
    // Start is called before the first frame update
    void Awake()
    {
      // Awake runs before OnEnable, so the rect is cached before the first tween uses it.
      elementRect = GetComponent<RectTransform>();
        
    }


    void Start()
    {
        
    }


    private void OnEnable()
    {
        LeanTween.alpha(elementRect, 0, 2f).setFrom(1).setDelay(1).setEase(LeanTweenType.easeOutQuad);
        LeanTween.moveY(gameObject.GetComponent<RectTransform>(), YAxisEndVal, 2f).setEase(LeanTweenType.easeOutQuad).setDelay(0.6f).setOnComplete(HideObject);
    
        
    }

    private void OnDisable()
    {
       
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    void HideObject()
    {
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(XAxisVal, YAxisStartVal);
        gameObject.SetActive(false);
    }
}
