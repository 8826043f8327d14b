using UnityEngine;

/// <summary>
/// Hides its object a set time after each enable.
/// </summary>
public class HideObject : MonoBehaviour
{
    [SerializeField]
    [Range(0,10f)]
    private float timeToHide; 

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnEnable()
    {
        // Runs on every enable, so reused popups hide again each time.
        Invoke("HideThisObject", timeToHide);
    }

    void HideThisObject()
    {
        gameObject.SetActive(false);
    }

}
