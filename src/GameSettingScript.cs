/*
 * Drives a settings panel with three mutually exclusive control schemes and a sound toggle, all
 * stored as flags on the shared GameManager. Choosing a scheme sets isSteering and isTilt, with
 * arrows meaning both are false. It tells the Player to switch controls when the GamePlay scene is
 * active, then repaints the three buttons with the selected or unselected sprite. The sound button
 * flips soundOff and applies it by pausing or resuming audio. Start paints the buttons from the
 * stored flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


/// <summary>
/// In selectedUnselectedSprite, index 0 is the unselected look and 1 the selected; soundOnOffSprite
/// uses 1 when sound is on and 0 when off.
/// </summary>
[System.Serializable]
public class GameSettingUI
{
    [Separator("Sound")]
    public Sprite[] soundOnOffSprite;
    public Button soundBtn;
    [Separator("Arrow")]
    public Sprite[] arrowSprite;
    public Button arrowBtn;
    [Separator("Tilt")]
    public Sprite[] tiltSprite;
    public Button tiltBtn;
    [Separator("Steering")]
    public Sprite[] steeringSprite;
    public Button steeringBtn;
    [Separator("Circle Sprite")]
    public Sprite[] selectedUnselectedSprite;

}


//settings that applied to all game levels and player can control the settings from within the game.
public class GameSettingScript : MonoBehaviour {

    [SerializeField] private GameSettingUI gameSettingUI;
    

    void Start ()
    {
        Time.timeScale = 1;
        ControlsSprite();
    }

    // Update is called once per frame
    void Update () {
	
	}
    public void SteeringSelected()
    {
        Singleton<GameManager>.Instance.isSteering = true;
        Singleton<GameManager>.Instance.isTilt = false;
        // The Player lookup runs only while the GamePlay scene is active; elsewhere just the flags
        // and sprites change.
        if (SceneManager.GetActiveScene().name.Equals("GamePlay"))
        {
            print("Enter in game play scene");
            FindObjectOfType<Player>().Switchcontrols();
        }

        SelectedButton(gameSettingUI.steeringBtn, gameSettingUI.selectedUnselectedSprite[1],
            gameSettingUI.arrowBtn, gameSettingUI.selectedUnselectedSprite[0],
            gameSettingUI.tiltBtn, gameSettingUI.selectedUnselectedSprite[0]);

    }
    /// <summary>
    /// Arrows are the state with both flags false, which ControlsSprite lights as its fallback.
    /// </summary>
    public void ArrowSelected()
    {
        Singleton<GameManager>.Instance.isTilt = false;
        
        Singleton<GameManager>.Instance.isSteering = false;
        if (SceneManager.GetActiveScene().name.Equals("GamePlay"))
        {
            print("Enter in game play scene");
            FindObjectOfType<Player>().Switchcontrols();
        }
        SelectedButton(gameSettingUI.steeringBtn, gameSettingUI.selectedUnselectedSprite[0],
           gameSettingUI.arrowBtn, gameSettingUI.selectedUnselectedSprite[1],
           gameSettingUI.tiltBtn, gameSettingUI.selectedUnselectedSprite[0]);

    }
    public void TiltSelected()
    {
        Singleton<GameManager>.Instance.isTilt = true;
        Singleton<GameManager>.Instance.isSteering = false;
        if (SceneManager.GetActiveScene().name.Equals("GamePlay"))
        {
            print("Enter in game play scene");
            FindObjectOfType<Player>().Switchcontrols();
        }
        SelectedButton(gameSettingUI.steeringBtn, gameSettingUI.selectedUnselectedSprite[0],
           gameSettingUI.arrowBtn, gameSettingUI.selectedUnselectedSprite[0],
           gameSettingUI.tiltBtn, gameSettingUI.selectedUnselectedSprite[1]);
    }
    /// <summary>
    /// Flips soundOff and the button sprite, then applies the new state to all audio.
    /// </summary>
    public void SoundOnOffMethod()
    {
        if (Singleton<GameManager>.Instance.soundOff)
        {
            Singleton<GameManager>.Instance.soundOff = false;
            ChangeSprite(gameSettingUI.soundBtn, gameSettingUI.soundOnOffSprite[1]);
        }
        else
        {
            ChangeSprite(gameSettingUI.soundBtn, gameSettingUI.soundOnOffSprite[0]);
            Singleton<GameManager>.Instance.soundOff = true;
        }

        GameSoundState();
    }
    void ChangeSprite(Button currentButton, Sprite spriteToChange)
    {
        currentButton.GetComponent<Image>().sprite = spriteToChange;
    }

    void SelectedButton(Button selectedButton, Sprite selectedSprite, Button unselectButton1, Sprite unselectedSprite1,
        Button unselectButton2, Sprite unselectedSprite2)
    {
        ChangeSprite(selectedButton, selectedSprite);
        ChangeSprite(unselectButton1, unselectedSprite1);
        ChangeSprite(unselectButton2, unselectedSprite2);
    }
    /// <summary>
    /// Static, so any script can re-apply the stored sound choice without an instance.
    /// </summary>
    public static void GameSoundState()
    {
        if (Singleton<GameManager>.Instance.soundOff)
            AudioListener.pause = true;
        else
            AudioListener.pause = false;
    }

    /// <summary>
    /// Clears all three, then marks one: tilt wins if both flags are set, steering comes next, and
    /// arrows when neither is.
    /// </summary>
    void ControlsSprite()
    {
        ChangeSprite(gameSettingUI.arrowBtn, gameSettingUI.selectedUnselectedSprite[0]);
        ChangeSprite(gameSettingUI.steeringBtn, gameSettingUI.selectedUnselectedSprite[0]);
        ChangeSprite(gameSettingUI.tiltBtn, gameSettingUI.selectedUnselectedSprite[0]);
        if (Singleton<GameManager>.Instance.isTilt)
        {
            ChangeSprite(gameSettingUI.tiltBtn, gameSettingUI.selectedUnselectedSprite[1]);
        }
        else if (Singleton<GameManager>.Instance.isSteering)
        {
            ChangeSprite(gameSettingUI.steeringBtn, gameSettingUI.selectedUnselectedSprite[1]);
        }
        else
        {
            ChangeSprite(gameSettingUI.arrowBtn, gameSettingUI.selectedUnselectedSprite[1]);
        }
    }
    
}
