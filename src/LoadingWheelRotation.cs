using UnityEngine;
using UnityEngine.UI;

public class LoadingWheelRotation : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Turns a full 360 degrees every 2 seconds, repeating for good.
        LeanTween.rotate(gameObject.GetComponent<RectTransform>(), 360f, 2f).setDelay(0).setLoopClamp();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
