using UnityEngine;

public class TitileScaling : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Pulses between full size and 90 percent every half second after a 1 second delay.
        LeanTween.scale(gameObject.GetComponent<RectTransform>(), gameObject.GetComponent<RectTransform>().localScale * 0.9f, 0.5f).setDelay(1).setLoopPingPong();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
