using UnityEngine;

/// <summary>
/// The state that every scene shares for the whole run, reached through Singleton&lt;GameManager&gt;.
/// </summary>
public class GameManager
{
    public GAMESTATE gamestate;
    public MODE gameMode;
    /// <summary>
    /// True once a level was chosen on the level-select screen.
    /// </summary>
    public bool sessionStatus;
    public bool initialized;
    public int currentLevel = 1;
    public int currentPlayer;
    public int currentPlayerIndex;
    /// <summary>
    /// Objectives left in the level being played.
    /// </summary>
    public int objectives;
    public string gameStatus;
    public string gameFailReason;
    public bool gameWin;
    public bool canPickUp;
    public bool isSteering;
    public bool isTilt;
    public bool soundOff;
    public bool fuelOutIndication;
    public GameObject animationCamera;

    /// <summary>
    /// One objective fewer; the scene's GameController then shows the next one, or the win once
    /// none is left.
    /// </summary>
    public void TaskComplete()
    {
        objectives--;
        Object.FindObjectOfType<GameController>().LevelCheck();
    }

    /// <summary>
    /// "Loose" is the status that LevelCheck and ShowDialog test to show the fail dialog.
    /// </summary>
    public void GameLoose(int reasonIndex = 0)
    {
        gameStatus = "Loose";
        Object.FindObjectOfType<GameController>().LevelCheck(reasonIndex);
    }
}
