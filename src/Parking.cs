/*
 * Runs a parking bay for pickups or plain parking: the car must sit with both tagged wheel
 * colliders over the two markers until a circle fills. A full circle removes the minimap marker,
 * hides otherObjects and sets GameManager.canPickUp, which Player reads when it touches a PickUp.
 * A parking-only bay then reports TaskComplete. Otherwise the car is snapped to
 * playerPositionTarget, frozen and handed to GameLogic for the passenger sequence.
 */
using UnityEngine;
using UnityEngine.UI;

public class Parking : MonoBehaviour
{
   
    [Header("Parking Wheel")]
    [SerializeField]
    private Collider parkingFL;
    [SerializeField]
    private Collider parkingRR;

    private GameObject currentPlayer;
    private GameObject WheelFLCollider;
    private GameObject WheelRRCollider;

    [Header("GameLogic Script")]
    [SerializeField]
    private GameLogic gameLogic;

    [Header("bl Mini-Map Item")]
    [SerializeField]
    private GameObject blMiniMapItemObj;

    [Header("Move Target")]
    [SerializeField]
    private GameObject playerPositionTarget;
    [SerializeField]
    private GameObject otherObjects;


    [Header("UI Element")]
    [SerializeField]
    private GameObject parkingParent;
    [SerializeField]
    private Image parkingCircle;

    /// <summary>
    /// isParkingOnly chooses the finishing branch; isDrop is only passed on to GameLogic.
    /// </summary>
    [SerializeField]
    private bool isParkingOnly;
    [SerializeField]
    private bool isDrop;

    private bool isparked;
    private bool oneTimeOnly;
    private bool wheelBounded;

    private void Awake()
    {
        INIT();
    }

    // Start is called before the first frame update
    void Start()
    {               
        Invoke("GetVehicleWheels", 2f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            print("Player OnTriggerEnter ");

            currentPlayer = other.gameObject;
            parkingParent.SetActive(true);
        }
    }

    void OnTriggerStay(Collider other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            isparked = true;

            // Either orientation counts: front-left over parkingFL with rear-right over parkingRR,
            // or the pair swapped.
            if ((parkingFL.bounds.Intersects(WheelFLCollider.GetComponent<Collider>().bounds) && parkingRR.bounds.Intersects(WheelRRCollider.GetComponent<Collider>().bounds)) ||
               (parkingFL.bounds.Intersects(WheelRRCollider.GetComponent<Collider>().bounds) && parkingRR.bounds.Intersects(WheelFLCollider.GetComponent<Collider>().bounds)))
            {
                wheelBounded = true;

                // The stay handler runs every physics step, so this flag schedules the fill loop
                // once per alignment. Losing alignment clears it, so realigning restarts the loop
                // after 1 second without resetting the fill.
                if(!oneTimeOnly)
                {
                    oneTimeOnly = true;
                    CancelInvoke("LoadingParking");
                    InvokeRepeating("LoadingParking", 1f, 0.05f);
                }

            }
            else
            {
                wheelBounded = false;
                oneTimeOnly = false;
            }


        }
        else
        {
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            parkingParent.SetActive(false);
            currentPlayer = null;
            parkingCircle.fillAmount=0;

          
            isparked = false;
            wheelBounded = false;
            // Leaving the bay withdraws pickup permission, so touching a PickUp afterwards fails
            // the level through Player.
            Singleton<GameManager>.Instance.canPickUp = false;

            oneTimeOnly = false;
        }
    }

    void LoadingParking()
    {
        if(wheelBounded)
        {
            if(parkingCircle.fillAmount<1)
            {
                // At 0.02 every 0.05 seconds, the circle fills in 50 ticks, about 2.5 seconds
                // after the one-second delay.
                parkingCircle.fillAmount += 0.02f;
             
            }
            else
            {
                blMiniMapItemObj.GetComponent<bl_MiniMapItem>().DestroyItem(true);
                //when the Loading finished.
                CancelInvoke("LoadingParking");
                otherObjects.SetActive(false);
                
                Singleton<GameManager>.Instance.canPickUp = true;
               
                ParkingUI_INIT();

                if (isParkingOnly)
                {
                    ParkedSuccessfully(true);

                }
                else
                {
                    // The car takes the target's x, z and rotation but keeps its own height: a car
                    // at (2, 1.3, 8) with a target at (10, 0, 5) ends at (10, 1.3, 5).
                    SetThePositionRotation(playerPositionTarget, currentPlayer);
                    VehicleParkedGetPassengers();
                }


            }
        }
      
    }

    #region Private Method

    void INIT()
    {
        ParkingUI_INIT();
        // Each bay turns pickup permission off on Awake, before any parking can happen.
        Singleton<GameManager>.Instance.canPickUp = false;
    }

    void ParkingUI_INIT()
    {
        parkingCircle.fillAmount = 0f;
        parkingParent.SetActive(false);
    }

    void GetVehicleWheels()
    {
        WheelFLCollider  = GameObject.FindGameObjectWithTag("PlayerWheelFLCollider");
        WheelRRCollider = GameObject.FindGameObjectWithTag("PlayerWheelRRCollider");
    }

    void VehicleParkedGetPassengers()
    {
        // Freezes the car for the sequence; GameLogic.ActiveNextObjective later turns control and
        // physics back on.
        currentPlayer.GetComponent<RCC_CarControllerV3>().canControl = false;
        currentPlayer.GetComponent<Rigidbody>().isKinematic = true;
        gameObject.GetComponent<BoxCollider>().enabled = false;
        gameLogic.PlayAnimationOnTruckParked(currentPlayer, isDrop, playerPositionTarget);
    }
    //For Parking Only
    void ParkedSuccessfully(bool status)
    {
        if(status)
        {
            // A parking-only bay completes once, because its trigger is turned off before the task
            // is reported.
            gameObject.GetComponent<BoxCollider>().enabled = false;
            status = false;
            Singleton<GameManager>.Instance.TaskComplete();
        }
    }

    void SetThePositionRotation(GameObject currentObject, GameObject targetObject)
    {
        targetObject.transform.position = new Vector3(currentObject.transform.position.x, targetObject.transform.position.y, currentObject.transform.position.z);
        targetObject.transform.rotation = currentObject.transform.rotation;
    }

    #endregion


}
