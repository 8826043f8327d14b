using UnityEngine;

/// <summary>
/// Slides a door along its local Z axis between two values set in the Inspector.
/// </summary>
public class DoorOpenByLeanTween : MonoBehaviour
{

    private Transform door;

    [SerializeField]
    private float ZAxisStartVal;

    [SerializeField]
    private float ZAxisEndVal;

    [SerializeField]
    private float XAxisVal; 
    // Start is called before the first frame update
    void Start()
    {
        door = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void DoorOpen()
    {
        // setSpeed makes speed, not the 1 second time, decide how long the move takes.
        LeanTween.moveLocalZ(gameObject, 1f * ZAxisEndVal, 1f).setSpeed(1.5f).setEase(LeanTweenType.easeOutExpo);
    }

    public void DoorClose()
    {
        LeanTween.moveLocalZ(gameObject, 1f * ZAxisStartVal, 1f).setSpeed(1.5f).setEase(LeanTweenType.easeOutExpo);
    }
}
