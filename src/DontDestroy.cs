using UnityEngine;

//dontdestroyonload

    public class DontDestroy : MonoBehaviour
    {
    /// <summary>
    /// Static flag shared by every instance, so only the first one survives scene loads and later
    /// copies destroy themselves.
    /// </summary>
    public static bool enviornmentCreated = false;

    private void Awake()
    {
        if(enviornmentCreated == false)
        {
            enviornmentCreated = true;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
