using UnityEngine;

public class CheckPoint : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    /// <summary>
    /// Each entry completes a task, so entering again counts again.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {                  
              Singleton<GameManager>.Instance.TaskComplete();         
        }
    }


}
