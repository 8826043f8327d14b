/*
 * Runs one level in carrier mode, or an untimed free drive otherwise. Start takes the level from
 * the shared GameManager, hides every objective marker, places the first car, deletes the other
 * levels, shows the first objective and starts a once-a-second countdown. Each LevelCheck that is
 * not a loss reveals the next objective. It wins once GameManager.objectives is 0 and fails when
 * gameStatus is "Loose". ShowDialog then stops the clock, saves unlock progress and awards stars
 * from the time left. Level, objective count, status and the static pause flag are shared through
 * GameManager and isTimerPaused.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections;

/// <summary>
/// One car and the on-screen controls that drive it.
/// </summary>
[Serializable]
public class PlayerList
{
    public GameObject playerObject;
    public CanvasGroup playerControls;
}

[Serializable]
public class Dialogs
{
    public GameObject levelComplete;
    public GameObject gameComplete;
    public GameObject levelFail;
    public GameObject gamePause;
    public GameObject loadingScreen;
    public GameObject reasonObject;
    public Text timerText;
    public Text coinsText;
    public Text instructionText;
    public Text levelFailReasonText;
}

[Serializable]
public class Sounds
{
    public GameObject countDown;
    public GameObject levelComplete;
    public GameObject levelFail;
    public GameObject[] backgroundLoops;
}

[Serializable]
public class PrimaryPlayer
{
    /// <summary>
    /// Only checked to be non-negative in SpawnPlayers; the car placed is always players[0].
    /// </summary>
    public int playerIndex;
    public Transform spawnPoint;
}

[Serializable]
public class LevelTimeSettings
{
    public int minutes;
    public int seconds;
    public bool timePaused;
}

/// <summary>
/// hidePreviousObjective hides this objective's marker once it is completed.
/// </summary>
[Serializable]
public class LevelObjective
{
    public GameObject finishPoint;
    public bool hidePreviousObjective;
    public string objectiveInstruction;
}

/// <summary>
/// Levels are 1-based, so level n reads levelDetail[n - 1].
/// </summary>
[Serializable]
public class LevelDetail
{
    public GameObject levelObject;
    public PrimaryPlayer primaryPlayer;
    public LevelTimeSettings levelTimeSettings;
    public LevelObjective[] levelObjectives;
}

[Serializable]
public class GameDebugging
{
    public int objectivesLeft;
    public int levelTime;
}

public class GameController : MonoBehaviour
{
    [Separator("Scene")]
    public GameScenes nextScene;
    public GameScenes previousScene;
    [SerializeField] private GameObject gameLevels;
    [SerializeField] private GameObject fuelBarObject;
    [Separator("Player's List")]
    public PlayerList[] players;
    [Separator("Dialogs")]
    public Dialogs dialogs;
    [Separator("Sounds")]
    public Sounds sounds;
    [Separator("Level's Detail")]
    [Tooltip("How many \"Levels\" you want to be playable")] public int playableLevels;
    public LevelDetail[] levelDetail;
    [Separator("Dialog Time Delay")]
    [Tooltip("After how much time dialog box should appear?")] public float levelWinTime;
    [Tooltip("After how much time dialog box should appear?")] public float levelFailTime;
    [Separator("Only For Debugging")]
    public GameDebugging gameDebugging;


    private GameObject mainPlayer;
    /// <summary>
    /// finishCount counts objectives whose instruction has been shown, so it is also the index of
    /// the next objective to reveal; starIndex is the next star slot to light.
    /// </summary>
    private int minutes, seconds, currentLevel, currentPlayerIndex, finishCount, starsCount, starIndex;
    /// <summary>
    /// Seconds. totalTime is the level limit plus 15, for example 2 min 30 s gives 165. currentTime
    /// counts down from it, and their ratio decides the stars.
    /// </summary>
    private float totalTime, currentTime;
    private float timePercent;
    private string timer;
    /// <summary>
    /// Static, so it is shared by every instance and outlives a scene reload; Timer skips its
    /// decrement while it is true.
    /// </summary>
    public static bool isTimerPaused;
    public bool isCarrier;
    string levelInstuction = string.Empty;
    bool oneTimeInstructionOnly = true;
    IEnumerator instructionAnim;
    [SerializeField] private GameObject carBody;
    [Separator("Level CompletionStars")]
    [SerializeField]
    private GameObject[] levelCompletionStars;
    WaitForSeconds starsWait = new WaitForSeconds(0.1f);
    WaitForSeconds startWait = new WaitForSeconds(1);
    [SerializeField] private GameObject decorationObjs;
    [SerializeField] private Material decoratedMaterial;
    [SerializeField] private bool showGameOverReson;
    /// <summary>
    /// Clearing gameStatus means a "Loose" left from the previous play does not make the first
    /// LevelCheck fail this one.
    /// </summary>
    void Awake()
    {
       
        Singleton<GameManager>.Instance.gamestate = GAMESTATE.GAMEPLAYSTART_STATE;
        InitializeVariables();
        ResetVariables();
    }

    void Start()
    {
        // Pause and end dialogs leave the time scale near zero and audio paused, and both carry
        // into a reloaded scene, so they are restored here.
        Time.timeScale = 1;
        AudioListener.pause = false;

        if (!Singleton<GameManager>.Instance.sessionStatus)
        {
            print("enter in session = " + Singleton<GameManager>.Instance.sessionStatus);
            // With no session begun from level selection, a scene opened on any platform other
            // than Android or iPhone with isCarrier set is forced into carrier mode.
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer && isCarrier)
            {
                Singleton<GameManager>.Instance.gameMode = MODE.carrierMode;
            }
        }
        if (Singleton<GameManager>.Instance.gameMode == MODE.carrierMode)
        {
            gameLevels.SetActive(true);
            // Must run before InitLevel, since every step there indexes levelDetail[currentLevel -
            // 1].
            LevelAndPlayerDecision();

            if (!Singleton<GameManager>.Instance.initialized)
                InitGame();
            InitLevel();
            GameController.isTimerPaused = false;
            dialogs.coinsText.text = GameSaveData.Instance.Stars.ToString();
            // The first tick comes 0.5 s later, so totalTime and currentTime set below are ready
            // by then. The interval runs on scaled time, so a near-zero time scale all but stops
            // the clock.
            InvokeRepeating("Timer", 0.5f, 1f);

            totalTime = (levelDetail[currentLevel - 1].levelTimeSettings.minutes * 60 + levelDetail[currentLevel - 1].levelTimeSettings.seconds) + 15;
            currentTime = totalTime;
            if (Singleton<GameManager>.Instance.currentLevel == 1)
            {
                decorationObjs.SetActive(false);
            }
            else
            {
                decorationObjs.SetActive(true);
                carBody.GetComponent<Renderer>().material = decoratedMaterial;
            }
        }
        else
        {
            // Free mode: no levels, fuel bar or countdown, and the first car is switched on where
            // it stands.
            fuelBarObject.SetActive(false);
            gameLevels.SetActive(false);
            dialogs.timerText.text = "FREE";
            players[0].playerObject.SetActive(true);
        }
        Time.timeScale = 1;
    }

   
    void Update()
    {
        
    }
    /// <summary>
    /// While paused a tick changes nothing, so paused time is not spent. Example: currentTime 125
    /// drops to 124, which is 2 min 4 s, shown as "2:04". Once currentTime is 0, every later tick
    /// takes the losing branch until the repeating call is cancelled.
    /// </summary>
    void Timer()
    {
        if (currentTime > 0)
        {
            if (!isTimerPaused)
            {
                currentTime--;
                int minutes = Mathf.FloorToInt(currentTime / 60F);
                int seconds = Mathf.FloorToInt(currentTime - minutes * 60);
                string niceTime = string.Format("{0:0}:{1:00}", minutes, seconds);
                dialogs.timerText.text = niceTime;

            }
           
        }
        else
        {
            Singleton<GameManager>.Instance.gameFailReason = "your time is up";
            Singleton<GameManager>.Instance.gameStatus = "asdas";
            Singleton<GameManager>.Instance.GameLoose();
        }
    }
    void InitializeVariables()
    {
        mainPlayer = null;
        minutes = seconds = currentPlayerIndex = finishCount = 0;
        // Levels are 1-based: a scene played directly, with no level chosen, plays the first.
        currentLevel = 1;
        timer = string.Empty;
        starsCount = 0;
    }
    void ResetVariables()
    {
        Singleton<GameManager>.Instance.gameStatus = null;
    }
    void PlayerDecision()
    {

    }
    /// <summary>
    /// if the player was playing level and exits take him back to the same level
    /// </summary>
    void LevelAndPlayerDecision()
    {
        // Without a session, the default level 1 from InitializeVariables stays; the player index
        // read here is replaced by 0 in SpawnPlayers.
        if (Singleton<GameManager>.Instance.sessionStatus)
        {
            currentLevel = Singleton<GameManager>.Instance.currentLevel;
            currentPlayerIndex = levelDetail[currentLevel - 1].primaryPlayer.playerIndex;
        }
    }
    /// <summary>
    /// Guarded by GameManager.initialized, so saved progress loads once however many scenes start.
    /// </summary>
    void InitGame()
    {
        GameDataHelper.LoadProgress();
        Singleton<GameManager>.Instance.initialized = true;
    }
    /// <summary>
    /// InitLevelObjectives must hide every marker before ActivateFinishPoint shows objective 0, or
    /// that marker would be hidden again.
    /// </summary>
    void InitLevel()
    {
        SoundsCheck();
        InitLevelObjectives();
        SpawnPlayers();
        ActivateLevel();
        ActivateFinishPoint();
    }
    void InitLevelObjectives()
    {
        if (levelDetail[currentLevel - 1].levelObjectives.Length > 0)
        {
            for (int i = 0; i < levelDetail[currentLevel - 1].levelObjectives.Length; i++)
            {
                if (levelDetail[currentLevel - 1].levelObjectives[i].finishPoint != null)
                {
                    levelDetail[currentLevel - 1].levelObjectives[i].finishPoint.SetActive(false);
                }
            }
        }
        else
        {
            Debug.LogError("No Level Objectives have been defined in the inspector !");
        }

    }
    void SpawnPlayers()
    {
        if (players.Length > 0 && currentPlayerIndex < players.Length)
        {
            if (levelDetail[currentLevel - 1].primaryPlayer.playerIndex >= 0)
            {
                Singleton<GameManager>.Instance.currentPlayer = 0;
                currentPlayerIndex = Singleton<GameManager>.Instance.currentPlayer;
                SetPlayerPosition(players[currentPlayerIndex].playerObject, levelDetail[currentLevel - 1].primaryPlayer.spawnPoint);
                SwitchControls(1, true);
                players[currentPlayerIndex].playerObject.SetActive(true);
                
            }
            else
            {
                Debug.LogError("Player at Index->" + levelDetail[currentLevel - 1].primaryPlayer.playerIndex + " has not been assigned in the inspector !");
            }
        }
        else
        {
            Debug.LogError("Player->" + currentPlayerIndex + " has not been assigned in the inspector !");
        }
    }
    void SetPlayerPosition(GameObject playerObject, Transform spawnPoint)
    {
        playerObject.transform.position = spawnPoint.position;
        playerObject.transform.rotation = spawnPoint.rotation;
    }
    /// <summary>
    /// bit is the controls' alpha, 0 or 1, and flag switches input and raycast blocking together;
    /// it acts on whichever player currentPlayerIndex points at when called.
    /// </summary>
    void SwitchControls(int bit, bool flag)
    {
        players[currentPlayerIndex].playerControls.alpha = bit;
        players[currentPlayerIndex].playerControls.interactable = flag;
        players[currentPlayerIndex].playerControls.blocksRaycasts = flag;
    }
    /// <summary>
    /// Hides the outgoing controls before the index moves, updates the index here and in
    /// GameManager, then shows the new car and its controls. Out-of-range indices only log.
    /// </summary>
    public void SwitchPlayer(int playerIndex, bool deActivePrevious = false)
    {
        if (playerIndex >= 0 && playerIndex < players.Length)
        {
            if (!deActivePrevious)
            {
                DeActivatePlayer(players[currentPlayerIndex].playerObject);
            }
            else
            {
                players[currentPlayerIndex].playerObject.SetActive(false);
            }
            SwitchControls(0, false);
            Singleton<GameManager>.Instance.currentPlayerIndex = currentPlayerIndex = playerIndex;
            players[currentPlayerIndex].playerObject.SetActive(true);
            SwitchControls(1, true);
        }
        else
        {
            Debug.LogError("Player at index #" + playerIndex + " does not exist.");
        }
    }
    void ActivatePlayer(GameObject playerObject)
    {
    }
    void DeActivatePlayer(GameObject playerObject)
    {

    }
    /// <summary>
    /// Keeps only the current level: each other level object and its spawn point's parent are
    /// destroyed. The current level's objective count becomes GameManager.objectives, which
    /// LevelCheck waits to reach 0.
    /// </summary>
    void ActivateLevel()
    {
        for (int i = 0; i < levelDetail.Length; i++)
        {
            if (i == currentLevel - 1)
            {
                levelDetail[i].levelObject.SetActive(true);
            }
            else
            {
                Destroy(levelDetail[i].primaryPlayer.spawnPoint.transform.parent.gameObject);
                Destroy(levelDetail[i].levelObject);
            }
        }
        Singleton<GameManager>.Instance.objectives = levelDetail[currentLevel - 1].levelObjectives.Length;
        gameDebugging.objectivesLeft = Singleton<GameManager>.Instance.objectives;
        gameDebugging.levelTime = levelDetail[currentLevel - 1].levelTimeSettings.minutes * 60 + levelDetail[currentLevel - 1].levelTimeSettings.seconds;
    }
    void SoundsCheck()
    {
        if (sounds.countDown == null && sounds.levelComplete == null && sounds.levelFail == null)
        {
            Debug.Log("Sounds are not assigned in inspector");
        }
    }
    /// <summary>
    /// Example with 3 objectives: at start finishCount 0 shows objective 0 and becomes 1. The next
    /// LevelCheck may hide marker 0 and shows objective 1, making it 2. Once finishCount equals the
    /// count, nothing new is shown.
    /// </summary>
    void ActivateFinishPoint()
    {

        // finishCount > 0 is tested first so index finishCount - 1 is never -1.
        if (finishCount > 0 && levelDetail[currentLevel - 1].levelObjectives[finishCount - 1].hidePreviousObjective)
        {
            DeActivateFinishPoint();
        }
        if (finishCount < levelDetail[currentLevel - 1].levelObjectives.Length)
        {
            if (levelDetail[currentLevel - 1].levelObjectives[finishCount].finishPoint != null)
            {
                levelDetail[currentLevel - 1].levelObjectives[finishCount].finishPoint.SetActive(true);
            }
            ShowObjectiveInstruction();
        }
    }
    void DeActivateFinishPoint()
    {
        if (finishCount <= levelDetail[currentLevel - 1].levelObjectives.Length)
        {
            if (levelDetail[currentLevel - 1].levelObjectives[finishCount - 1].finishPoint != null)
            {
                levelDetail[currentLevel - 1].levelObjectives[finishCount - 1].finishPoint.SetActive(false);
            }
        }
    }
    /// <summary>
    /// finishCount advances only if the text box is non-empty here. The coroutine waits 0.8 s
    /// before clearing it, so this check sees the text already there, not the new instruction.
    /// </summary>
    void ShowObjectiveInstruction()
    {

        LeanTween.moveY(dialogs.instructionText.transform.parent.gameObject.GetComponent<RectTransform>(), 350F, 1).setDelay(0.4F).setEase(LeanTweenType.easeOutQuad);
        oneTimeInstructionOnly = false;
        levelInstuction = string.Empty;
        levelInstuction = levelDetail[currentLevel - 1].levelObjectives[finishCount].objectiveInstruction;
        // The previous instruction stops typing, so two never write into the same text.
        if (instructionAnim != null)
            StopCoroutine(instructionAnim);
        instructionAnim = ObjectiveInstructionAnim(levelInstuction, dialogs.instructionText);
        StartCoroutine(instructionAnim);
        if (dialogs.instructionText.text.Length < 1)
        {
            Debug.LogError("No Instruction Text have been assigned in the inspector !");
        }
        else
        {
            finishCount++;
        }

    }
    /// <summary>
    /// A call not marked as a loss reveals the next objective, and the win branch runs only once
    /// GameManager.objectives is 0. A "Loose" status goes straight to the fail sound and dialog.
    /// </summary>
    public void LevelCheck(int reasonIndex = 0)
    {
        gameDebugging.objectivesLeft = Singleton<GameManager>.Instance.objectives;
        if (Singleton<GameManager>.Instance.gameStatus != "Loose")
        {
            ActivateFinishPoint();
            if (Singleton<GameManager>.Instance.objectives == 0)
            {
                Singleton<GameManager>.Instance.gameWin = true;
                DisableBackgroundLoops();
                sounds.levelComplete.SetActive(true);
                StartCoroutine(ShowDialog());
            }
        }
        else
        {
            DisableBackgroundLoops();
            sounds.levelFail.SetActive(true);
            StartCoroutine(ShowDialog());
        }

    }

    void DisableBackgroundLoops()
    {
        for (int i = 0; i < sounds.backgroundLoops.Length; i++)
        {
            sounds.backgroundLoops[i].SetActive(false);
        }
    }

    /// <summary>
    /// CancelInvoke stops Timer first, freezing currentTime for the star count. A loss waits
    /// levelFailTime, may show the reason, opens the fail dialog, calls the ads manager and slows
    /// time to 0.0001. A win saves before waiting levelWinTime, so the unlock is kept even if the
    /// scene is left during the wait.
    /// </summary>
    IEnumerator ShowDialog()
    {
        CancelInvoke();
        levelDetail[currentLevel - 1].levelTimeSettings.timePaused = true;
        if (sounds.countDown.activeInHierarchy)
        {
            Debug.LogError("count down timer still running");
        }
        GameController.isTimerPaused = true;
        FuelBar.isFuelRunning = false;
        if (Singleton<GameManager>.Instance.gameStatus == "Loose")
        {
            yield return new WaitForSeconds(levelFailTime);
            if (showGameOverReson)
            {
                dialogs.reasonObject.SetActive(true);
                dialogs.levelFailReasonText.text = Singleton<GameManager>.Instance.gameFailReason;
            }
            dialogs.levelFail.SetActive(true);
            AdsManager.UnityAds();
            Time.timeScale = 0.0001f;
        }
        else
        {
            SaveLevel();
            yield return new WaitForSeconds(levelWinTime);
            if (currentLevel == playableLevels)
            {
                starIndex = 3;
                dialogs.gameComplete.SetActive(true);
                StartCoroutine(starOnLevelComplete());
            }
            else
            {
                starIndex = 0;
                dialogs.levelComplete.SetActive(true);
                StartCoroutine(starOnLevelComplete());
            }
        }
        yield return new WaitForSeconds(2);
    }
    /// <summary>
    /// Waits 0.8 s, clears the text, then adds one character every 0.1 s, so 20 characters take 2
    /// s; after 0.8 s more and the tween's 0.6 s delay, the panel slides down to y -300.
    /// </summary>
    IEnumerator ObjectiveInstructionAnim(string text, Text textUI)
    {
        yield return new WaitForSeconds(0.8F);
        textUI.text = string.Empty;
        foreach (char currentChar in text.ToCharArray())
        {

            yield return new WaitForSeconds(.1F);
            textUI.text += currentChar;
        }

        yield return new WaitForSeconds(0.8F);
        LeanTween.moveY(dialogs.instructionText.transform.parent.gameObject.GetComponent<RectTransform>(), -300, 1).setDelay(0.6F).setEase(LeanTweenType.easeOutQuad);

    }
    /// <summary>
    /// At least 50% of time left gives 3 stars, 30% gives 2, 10% gives 1, and below that 0, with
    /// none lit. Example: 90 of 165 s is 54.5%, so three stars light 0.1 s apart. The count is
    /// added to the saved total before time slows to 0.001.
    /// </summary>
    IEnumerator starOnLevelComplete()
    {
        if (TimePercentage() >= 50)
        {
            starsCount = 3;
            levelCompletionStars[starIndex].SetActive(true);
            yield return starsWait;//wait wait time before activing next satr
            starIndex += 1;
            levelCompletionStars[starIndex].SetActive(true);
            yield return starsWait;//wait wait time before activing next satr
            starIndex += 1;
            levelCompletionStars[starIndex].SetActive(true);
            yield return starsWait;//wait wait time before activing next satr
        }
        else if (TimePercentage() >= 30)
        {
            starsCount = 2;
            levelCompletionStars[starIndex].SetActive(true);
            yield return starsWait;//wait wait time before activing next satr
            starIndex += 1;
            levelCompletionStars[starIndex].SetActive(true);
            yield return starsWait;//wait wait time before activing next satr
        }
        else if (TimePercentage() >= 10)
        {
            starsCount = 1;
            levelCompletionStars[starIndex].SetActive(true);
            yield return starsWait;//wait wait time before activing next satr
        }

        GameSaveData.Instance.Stars += starsCount;
        yield return starsWait;
        AdsManager.ChartBoostAds();
        Time.timeScale = 0.001f;
    }



    /// <summary>
    /// Rounded to one decimal. It gives the same value on each threshold test because the timer is
    /// cancelled. AddTimer can push it above 100.
    /// </summary>
    float TimePercentage()
    {
        timePercent = (currentTime / totalTime) * 100;
        timePercent = (float)Math.Round(timePercent, 1);
        return timePercent;
    }
    /// <summary>
    /// Unlocks only when the won level is the highest unlocked: with unlockLevel 3, winning level 3
    /// makes it 4 and saves, while replaying level 2 changes nothing.
    /// </summary>
    void SaveLevel()
    {
        if (currentLevel == GameSaveData.Instance.unlockLevel)
        {
            GameSaveData.Instance.unlockLevel += 1;
            GameDataHelper.SaveProgress();
        }
    }
    /// <summary>
    /// The time scale drops to 0.0001 rather than 0, isTimerPaused stops the countdown and all
    /// audio pauses.
    /// </summary>
    public void PauseGame()
    {
        
        dialogs.gamePause.SetActive(true);
        AudioListener.pause = true;
        print("Pasue");
        GameController.isTimerPaused = true;
        AdsManager.ShowAdmobInterstitialMethod();
        Time.timeScale = 0.0001f;
    }
    public void ResumeGame()
    {
        dialogs.gamePause.SetActive(false);
        AudioListener.pause = false;
        Time.timeScale = 1;
        GameController.isTimerPaused = false;
        AudioListener.pause = false;
    }

    public void RetryLevel()
    {
        dialogs.loadingScreen.SetActive(true);
        AdsManager.InitializeAdmobInterstitialMethod();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void NextLevel()
    {
        if (currentLevel != playableLevels)
        {
            Singleton<GameManager>.Instance.currentLevel += 1;
            AdsManager.InitializeAdmobInterstitialMethod();//initialize interstitial on menu onClick.
            dialogs.loadingScreen.SetActive(true);
            SceneManager.LoadScene(nextScene.ToString());
        }
    }
    public void MainMenu()
    {
        dialogs.loadingScreen.SetActive(true);
        AdsManager.InitializeAdmobInterstitialMethod();//initialize interstitial on menu onClick.
        SceneManager.LoadScene(previousScene.ToString());
    }
    /// <summary>
    /// Adds 5 seconds; nothing caps currentTime at totalTime.
    /// </summary>
    public void AddTimer()
    {
        currentTime += 5;
    }
    public void WatchAd()
    {

    }
    public void GameOverDialog()
    {
        Singleton<GameManager>.Instance.GameLoose();

    }
}
