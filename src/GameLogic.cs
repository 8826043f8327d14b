/*
 * Plays the passenger sequence after a successful pickup park and the one that opens each level,
 * then hands control back to the car. Parking calls PlayAnimationOnTruckParked; both paths hide
 * the controls and switch to the animation camera that Player registered with GameManager. They
 * then activate the children of the tagged PassengerParent one by one and set them walking, and
 * fade the screen through the tagged ScreenFader. Each path ends by reporting TaskComplete and
 * calling ActiveNextObjective.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameLogic : MonoBehaviour
{
    
    [Header("Controls")]
    [SerializeField]
    private GameObject controls;
    private GameObject passengerParent;
  
    private GameObject carPlayer;
    private GameObject[] passengers;

    private GameObject currentCartBox;

    private GameObject faderObject;
    private ScreenFader screenFaderObject;

    private void Awake()
    {
        INIT();       
    }

    private void Start()
    {
        // The fader is found by tag in Start, so it must be in the scene before either sequence
        // runs.
        faderObject = GameObject.FindGameObjectWithTag("FaderObject");
        screenFaderObject = faderObject.GetComponent<ScreenFader>();
    }

    private void Update()
    {
        
    }

    #region Public Method

    void INIT()
    {      
        controls.SetActive(true);                
    }

    public void PlayAnimationOnTruckParked(GameObject currentPlayer, bool isDroped, GameObject playerPositionTarget)
    {
        carPlayer = currentPlayer;
        // The timer stays paused until ActiveNextObjective finds objectives left.
        GameController.isTimerPaused = true;
        StartCoroutine(PlayAnimationAndGameWin());
    }

    #endregion


    #region Private Method

    IEnumerator PlayAnimationAndGameWin()
    {
        yield return new WaitForSeconds(0.5f);

        controls.SetActive(false);


        EnableAnimatedCamera();
        // INIT_PassengerParent must run before GetPassengers: it sizes the array from the current
        // child count, and GetPassengers fills it from those same children.
        INIT_PassengerParent();
        yield return new WaitForSeconds(0.1f);


        screenFaderObject.FadeOut();
        GetPassengers();
  
        yield return new WaitForSeconds(1f);

        screenFaderObject.FadeIn();
        yield return new WaitForSeconds(1f);

        // Each passenger takes about 0.11 seconds, so five passengers start over roughly 0.55
        // seconds before the 4-second walk wait. The short wait after SetActive lets the
        // passenger's Start cache its Animator before the Walk trigger is set.
        foreach (GameObject currentPassenger in passengers)
        {
            Person peronObject = currentPassenger.GetComponent<Person>();
            yield return new WaitForSeconds(0.1f);

            currentPassenger.SetActive(true);
            print("currentPassenger.SetActived ");
            yield return new WaitForSeconds(0.01f);

            peronObject.PersonScaling();
            peronObject.IsWalk = true;
            peronObject.PersonWalkAnim();

        }

        yield return new WaitForSeconds(4f);
        Singleton<GameManager>.Instance.TaskComplete();
        ActiveNextObjective();
    }

    //This method used start of every level.
    public void IsAimPlayOnStart()
    {
        StartCoroutine(AnimOnLevelStart());
    }

    IEnumerator AnimOnLevelStart()
    {
        controls.SetActive(false);


        EnableAnimatedCamera();
        INIT_PassengerParent();
        yield return new WaitForSeconds(0.1f);

        GetPassengers();


        yield return new WaitForSeconds(0.1f);

        foreach (GameObject currentPassenger in passengers)
        {
            Person peronObject = currentPassenger.GetComponent<Person>();
            yield return new WaitForSeconds(0.1f);

            currentPassenger.SetActive(true);
            print("currentPassenger.SetActived ");
            yield return new WaitForSeconds(0.01f);

            peronObject.PersonScaling();
            peronObject.IsWalk = true;
            peronObject.PersonWalkAnim();

        }

        yield return new WaitForSeconds(4f);

        screenFaderObject.FadeOut();
        // At level start PlayAnimationOnTruckParked has not supplied the car, so it is found by
        // tag here for ActiveNextObjective.
        carPlayer = GameObject.FindGameObjectWithTag("Player");


        yield return new WaitForSeconds(1f);

        screenFaderObject.FadeIn();
        yield return new WaitForSeconds(0.5f);
        Singleton<GameManager>.Instance.TaskComplete();
        ActiveNextObjective();
    }

    public void ActiveNextObjective()
    {
        // With no objectives left, nothing is restored: the controls stay hidden and the animation
        // camera stays active.
        if(Singleton<GameManager>.Instance.objectives>0)
        {
            GameController.isTimerPaused = false;
            // Undoes the freeze that Parking applies before the sequence, turning input and
            // physics back on.
            carPlayer.GetComponent<RCC_CarControllerV3>().canControl = true;
            carPlayer.GetComponent<Rigidbody>().isKinematic = false;

            EnableMainCamera();
            Singleton<GameManager>.Instance.animationCamera.SetActive(false);
            controls.SetActive(true);
        }
        
    }



    void INIT_PassengerParent()
    {
        passengerParent = GameObject.FindGameObjectWithTag("PassengerParent");
        passengers = new GameObject[passengerParent.transform.childCount];
    }

    void GetPassengers()
    {
        for(int i=0;i<passengers.Length;i++)
        {
            passengers[i] = passengerParent.transform.GetChild(i).gameObject;
        }
    }

   

    void EnableMainCamera()
    {
        Singleton<GameManager>.Instance.animationCamera.SetActive(false);
    }



    void EnableAnimatedCamera()
    {
        Singleton<GameManager>.Instance.animationCamera.SetActive(true);
    }

    void PlayerControls(bool controlsState)
    {
        if(!controlsState)
        {
            // False sets alpha 0 and blocks input, true sets alpha 1 and allows it; the int alpha
            // converts to float.
            CanvasGroupMethod(0, controlsState);
        }
        else if (controlsState)
        {
            CanvasGroupMethod(1, controlsState);
        }

    }

    void CanvasGroupMethod(int alphaValue, bool interactableValue)
    {
        controls.GetComponent<CanvasGroup>().alpha = alphaValue;
        controls.GetComponent<CanvasGroup>().interactable = interactableValue;
    }
    #endregion
}
