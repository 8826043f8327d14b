/*
 * Runs a refuelling station. When the player's car enters, the level timer and fuel drain pause
 * and a parking circle appears. While both tagged wheel colliders overlap the two parking markers,
 * the circle fills. A full circle disables the station's own trigger and asks the tagged FuelBar
 * to refill; leaving early resets the circle and resumes both timer and drain. The FuelBar and
 * wheel colliders are looked up by tag 2 seconds after Start, so the car and the bar must exist by
 * then.
 */
using UnityEngine;
using UnityEngine.UI;

public class FuelParking : MonoBehaviour
{
   
    [Header("Parking Wheel")]
    [SerializeField]
    private Collider parkingFL;
    [SerializeField]
    private Collider parkingRR;

    private GameObject currentPlayer;
    private GameObject WheelFLCollider;
    private GameObject WheelRRCollider;
       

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

    

    private bool isparked;
    /// <summary>
    /// Set once the fill loop has been scheduled, so the stay handler, which runs every physics
    /// step, starts the loop only once per alignment.
    /// </summary>
    private bool oneTimeOnly;
    private bool wheelBounded;

    private GameObject fuelBarGameObject;
    private FuelBar fuelBarObject;

    private void Awake()
    {
        INIT();
    }

    // Start is called before the first frame update
    void Start()
    {               
        if(Singleton<GameManager>.Instance.gameMode==MODE.carrierMode)
        {
            // The fuel bar is fetched only in carrier mode; in free mode fuelBarObject stays
            // unset.
            Invoke("getFuelBarObject", 2f);
        }
     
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
            GameController.isTimerPaused = true;
            FuelBar.isFuelRunning = false;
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
            // or the two wheels swapped, so the car may park facing either way.
            if ((parkingFL.bounds.Intersects(WheelFLCollider.GetComponent<Collider>().bounds) && parkingRR.bounds.Intersects(WheelRRCollider.GetComponent<Collider>().bounds)) ||
               (parkingFL.bounds.Intersects(WheelRRCollider.GetComponent<Collider>().bounds) && parkingRR.bounds.Intersects(WheelFLCollider.GetComponent<Collider>().bounds)))
            {
                wheelBounded = true;

                if(!oneTimeOnly)
                {
                    oneTimeOnly = true;
                    CancelInvoke("LoadingParking");
                    InvokeRepeating("LoadingParking", 1f, 0.08f);
                }

            }
            else
            {
                // Losing alignment leaves the fill loop scheduled but idle and keeps the current
                // fill. Realigning clears the old loop and restarts it after 1 second, continuing
                // from that fill.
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
            // Leaving the trigger throws away any progress, so parking must start over.
            parkingCircle.fillAmount=0;

          
            isparked = false;
            wheelBounded = false;
            GameController.isTimerPaused = false;
            FuelBar.isFuelRunning = true;

            oneTimeOnly = false;
        }
    }

    void LoadingParking()
    {
        if(wheelBounded)
        {
            if(parkingCircle.fillAmount<1)
            {
                // At 0.02 every 0.08 seconds, the circle takes 50 ticks, about 4 seconds after the
                // one-second delay, to fill.
                parkingCircle.fillAmount += 0.02f;
             
            }
            else
            {
                //when the Loading finished.
                CancelInvoke("LoadingParking");
                ParkingUI_INIT();
                ParkedToRefillFuel();


            }
        }
      
    }

    #region Private Method

    void INIT()
    {
        ParkingUI_INIT();
    }

    void ParkingUI_INIT()
    {
        parkingCircle.fillAmount = 0f;
        parkingParent.SetActive(false);
    }    

    void ParkedToRefillFuel()
    {
        // Turning off the station's own trigger stops repeat refuelling.
        // FuelBar.fuelStationParkingMethod turns its listed stations' colliders back on at the
        // next half-tank alert.
        gameObject.GetComponent<BoxCollider>().enabled = false;
        fuelBarObject.RefillTheFuel();
    }



    void SetThePositionRotation(GameObject currentObject, GameObject targetObject)
    {
        // Keeps the target's own height and copies only x, z and rotation: a target at (2, 1.3, 8)
        // moved to an object at (10, 0, 5) ends at (10, 1.3, 5).
        targetObject.transform.position = new Vector3(currentObject.transform.position.x, targetObject.transform.position.y, currentObject.transform.position.z);
        targetObject.transform.rotation = currentObject.transform.rotation;
    }

    bool isParkingWheelSet()
    {
        bool returnValue = false;

        // True only when both parking markers and both wheel colliders are set.
        if(parkingFL!=null && parkingRR!=null && WheelRRCollider!=null && WheelFLCollider!=null)
        {
            returnValue = true;
        }
        else
        {
            returnValue = false;
        }

        return returnValue;
    }

    #endregion

    public void HideMiniMapItem()
    {
        blMiniMapItemObj.GetComponent<bl_MiniMapItem>().DestroyItem(true);
    }

    public void ShowMiniMapItem()
    {
        blMiniMapItemObj.GetComponent<bl_MiniMapItem>().DestroyItem(false);
    }


    void getFuelBarObject()
    {
        fuelBarGameObject = GameObject.FindGameObjectWithTag("FuelBarGameObject");
        fuelBarObject = fuelBarGameObject.GetComponent<FuelBar>();
    }

    #region GetInspectorVaribales


    void GetVehicleWheels()
    {
        WheelFLCollider = GameObject.FindGameObjectWithTag("PlayerWheelFLCollider");
        WheelRRCollider = GameObject.FindGameObjectWithTag("PlayerWheelRRCollider");
    }


    #endregion
}
