/*
 * Runs a separate countdown held in levelTimer, readable and settable through LevelTimer. After 2
 * s it ticks every 0.1 s, counting only while isTimerPause is false, GameManager is in the
 * gameplay state and objectives remain. When levelTimer is exactly 0, it records the timeout and
 * calls GameLoose.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{

	[Header("Timer Text")]
    [SerializeField]
    private Text timerText;


    private GAMESTATE gameSate;

    [HideInInspector]
    public bool isTimerPause;


    private int minutes;
    private int seconds;
    private float levelTimer = 100;

	void Awake()
    {
        isTimerPause = false;
        Time.timeScale = 1f;

        
    }
    void OnEnable()
    {
        
       
    }
    void OnDisable()
    {

        
    }
    // Use this for initialization
    void Start()
    {
        InvokeRepeating("TimeCounter", 2f, 0.1f);
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Each tick subtracts a whole 1, so the default 100 drains in about 10 s. Example: 76 becomes
    /// 75, shown as 01:15.
    /// </summary>
    void TimeCounter()
    {
        gameSate = Singleton<GameManager>.Instance.gamestate;
        if (!isTimerPause)
        {
            if (levelTimer > 0 && gameSate == GAMESTATE.GAMEPLAYSTART_STATE && Singleton<GameManager>.Instance.objectives > 0)
            {
                levelTimer--;
                minutes = (int)levelTimer / 60;
                seconds = (int)levelTimer % 60;
                timerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
            }
            else if (levelTimer == 0 && gameSate == GAMESTATE.GAMEPLAYSTART_STATE && Singleton<GameManager>.Instance.objectives > 0)
            {
                Singleton<GameManager>.Instance.gameFailReason = "your time is up";
                Singleton<GameManager>.Instance.gameStatus = "asdas";
                Singleton<GameManager>.Instance.GameLoose();
            }
        }
    }
    public float LevelTimer
    { get { return levelTimer; } set { levelTimer = value; } }
}
