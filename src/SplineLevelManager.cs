using UnityEngine;

/// <summary>
/// Keeps only the spline for the current level and destroys the earlier ones.
/// </summary>
public class SplineLevelManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] splineArray;
    // Start is called before the first frame update
    void Start()
    {
        // Waits half a second before reading currentLevel.
        Invoke("EnableSplineOnLevel", 0.5f);   
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    void EnableSplineOnLevel()
    {
        // currentLevel is treated as 1-based; entries past it are kept.
        for(int i=0;i<Singleton<GameManager>.Instance.currentLevel;i++)
        {
            if(splineArray[i]!=splineArray[Singleton<GameManager>.Instance.currentLevel-1])
            {
                Destroy(splineArray[i]);
            }
        }
    }
}
