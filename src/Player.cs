/*
 * Sets up the player's car and handles its fail triggers. Start registers the animation camera
 * with GameManager for GameLogic, hides it, points the minimap at the car and applies the steering
 * mode. Touching a PickUp is allowed only while a parking bay has set canPickUp, and touching
 * water ends the run.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    #region public_method
    [Header ("Camera Attributes")]
    private GameObject player;
    [Header ("Animation Camera")]
    [SerializeField]
    private GameObject animationCamera;
    [Header("bl_MiniMap")]
    [SerializeField]
    private bl_MiniMap blMiniMap;


    public RCC_Settings rccSetting;
    #endregion
    // Start is called before the first frame update
    void Start()
    {
        player = gameObject;
        INIT();
        
    }

    // Update is called once per frame
    void Update()
    {
      
    }

    #region Private_method
    void INIT()
    {
        //deactiving the animation camera.
        animationCamera.SetActive(false);
        // GameLogic reaches this camera only through GameManager, so it is registered here on
        // Start.
        Singleton<GameManager>.Instance.animationCamera = animationCamera;


        blMiniMap.m_Target = gameObject;
        Switchcontrols();
    }

    #endregion

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("PickUp"))
        {
            // Outside a completed pickup park, hitting a passenger fails the level.
            if(Singleton<GameManager>.Instance.canPickUp)
            {
                other.gameObject.SetActive(false);
            }
            else
            {
                Singleton<GameManager>.Instance.gameFailReason = "You Kill the Passenger";
                other.gameObject.SetActive(false);
                Singleton<GameManager>.Instance.gameStatus = "asdas";
                Singleton<GameManager>.Instance.GameLoose(0);
            }
        }
        else if(other.gameObject.tag=="Water")
        {
            // Retagging keeps this water object from matching the Water tag on later contacts.
            other.gameObject.tag = "Untagged";
            FindObjectOfType<RCC_Camera>().playerCar = null;
            Singleton<GameManager>.Instance.gameStatus = "asdas";
            Singleton<GameManager>.Instance.GameLoose(0);
        }
    }


    public void Switchcontrols()
    {
        // isSteering takes priority over isTilt, and with neither set both steering options are
        // turned off. Both the referenced settings and the shared RCC_Settings.Instance are
        // updated.
        if (Singleton<GameManager>.Instance.isSteering)
        {
            RCC_Settings.Instance.useSteeringWheelForSteering = true;
            RCC_Settings.Instance.useAccelerometerForSteering = false;

            //switch the script.
            rccSetting.useSteeringWheelForSteering = true;
        }
        else if (Singleton<GameManager>.Instance.isTilt)
        {
            rccSetting.useAccelerometerForSteering = true;

            RCC_Settings.Instance.useAccelerometerForSteering = true;
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
        }
        else
        {
            rccSetting.useSteeringWheelForSteering = false;
            rccSetting.useAccelerometerForSteering = false;

            RCC_Settings.Instance.useSteeringWheelForSteering = false;
            RCC_Settings.Instance.useAccelerometerForSteering = false;
        }
    }

    void OnDestory()      
    {

    }


}
