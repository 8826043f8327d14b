/*
 * Shows the level grid, locking buttons beyond the saved unlock count, and starts a level when one
 * is chosen. A click stores the 1-based level in GameManager and marks a session in carrier mode,
 * so GameController plays that level. It then shows the loading panel and loads nextScene
 * asynchronously while Update fills the loading bar from the load's progress. Saved progress loads
 * once per run through GameManager.initialized, and the back button or Escape return to
 * previousScene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectionScript : MonoBehaviour {
    [Separator("Scene Panel")]
    [SerializeField] private GameScenes nextScene;
    [SerializeField] private GameScenes previousScene;
    [Separator("Buttons Panel")]
    [SerializeField]private Button[] levelButton;
    [SerializeField] private Button backButton;

    [SerializeField] private GameObject LevelSelectionBG;
    [Separator("Button BG")]
    [SerializeField]private GameObject levelButtonBG;
    [Separator("Loading BG")]
    [SerializeField] private Image loadingBG;
    [SerializeField] private Image loadingSlider;
    AsyncOperation async;
    [Separator("Lock / Unlock Game Level")]
    [SerializeField] private bool islocked;
    // Use this for initialization
    void Awake()
    {
        LevelSelectionBG.SetActive(true);
        Singleton<GameManager>.Instance.gamestate = GAMESTATE.LEVELSELECTION_STATE;
        
    }
    void Start ()
    {
        Init();
        MethodListenerInit();
        LevelInit();

       

        if (!Singleton<GameManager>.Instance.initialized)
            InitializeGame();
        AdsManager.ShowAdmobInterstitialMethod();
    }
    void InitializeGame()
    {
        GameDataHelper.LoadProgress();
        Singleton<GameManager>.Instance.initialized = true;
    }
	void Update ()
    {
        // Escape is only watched on Android and iPhone, where the system back key arrives as
        // Escape.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                SceneManager.LoadScene(previousScene.ToString());
            }
        }
        


        if (async!=null)
        {
            loadingSlider.fillAmount = async.progress;
            // An async load reports 0.9 once loading is done and only activation remains, so from
            // there the bar is drawn full.
            if (async.progress >= 0.9f)
            {
                //Set the progress bar to show 100%
                loadingSlider.fillAmount = 1.0f;
            }
        }
        


    }
    void Init()
    {
        Time.timeScale = 1;
        AudioListener.pause = false;
        GameObjectState(loadingBG, false);
    }
    void MethodListenerInit()
    {
        
        backButton.onClick.AddListener(BackButtonOnClick);
    }
    void GetAllButtonsMethod()
    {
        levelButtonBG = GameObject.FindGameObjectWithTag("LevelButtonBG");
        levelButton = new Button[levelButtonBG.transform.childCount];
        for (int i = 0; i < levelButtonBG.transform.childCount; i++)
        {
            levelButton[i] = levelButtonBG.transform.GetChild(i).gameObject.GetComponent<Button>();
        }
    }
    /// <summary>
    /// Button i opens level i + 1 and is enabled when i &lt; unlockLevel. With unlockLevel 3,
    /// buttons 0 to 2 open, and the rest show their first child, the lock, and stay disabled.
    /// </summary>
    void LevelInit()
    {
        for (int i = 0; i < levelButton.Length; i++)
        {
            if (islocked)
            {
                if (i < GameSaveData.Instance.unlockLevel)
                {

                    levelButton[i].transform.GetChild(0).gameObject.SetActive(false);
                    levelButton[i].interactable = true;
                    
                }
                else
                {
                    levelButton[i].transform.GetChild(0).gameObject.SetActive(true);
                    levelButton[i].interactable = false;
                }
            }
            else
            {
                levelButton[i].interactable = true;
            }
        }
    }
    void GameObjectState(Button currentButton, bool state)
    {
        currentButton.gameObject.SetActive(state);
    }
    void GameObjectState(Image currentGameObject, bool state)
    {
        currentGameObject.gameObject.SetActive(state);
    }
    /// <summary>
    /// currentLevel is 1-based, matching GameController's levelDetail[currentLevel - 1];
    /// sessionStatus makes GameController take this level instead of its default 1.
    /// </summary>
    public void SelectLevelOnClick(int currentLevel)
    {
        Singleton<GameManager>.Instance.currentLevel = currentLevel;
        Singleton<GameManager>.Instance.sessionStatus = true;
        Singleton<GameManager>.Instance.gameMode = MODE.carrierMode;
        AdsManager.InitializeAdmobInterstitialMethod();
        GameObjectState(loadingBG, true);
        StartCoroutine(LoadGameIenumrator());
    }
    IEnumerator LoadGameIenumrator()
    {
        async = SceneManager.LoadSceneAsync(nextScene.ToString());
        yield return async;
       
    }
    public void BackButtonOnClick()
    {
        SceneManager.LoadScene(previousScene.ToString());
    }
}
