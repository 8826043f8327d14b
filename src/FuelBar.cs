/*
 * Drains a fuel gauge image once per second and raises a half-tank alert that enables the
 * refuelling stations. It refills the gauge when a station asks for it. The static isFuelRunning
 * flag is shared with FuelParking, which stops and resumes the drain while the car sits in a
 * station. An empty gauge ends the run through GameManager.GameLoose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FuelBar : MonoBehaviour
{
    // Start is called before the first frame update

    [SerializeField]
    private Image fuelImageFill;
    [SerializeField]
    private Text fuelAlertText;
    [SerializeField]
    private GameObject fuelRefilledDialog;

    [SerializeField]
    private GameObject fuelAlertDialog;

    [SerializeField]
    private GameObject[] fuelStationList;

    [SerializeField]
    private bool isUserFuelBar;

    /// <summary>
    /// Static, so every fuel bar and each FuelParking station read and write one flag; false stops
    /// both draining and the alert.
    /// </summary>
    public static bool isFuelRunning;

    /// <summary>
    /// Draining and refilling both move the fill by this step. At one drain per second, a full tank
    /// reaches the half-tank alert after about 500 seconds and empties after about 1000.
    /// </summary>
    private const float fuelReduceRate = 0.001f;
    private const string fuelOutText = "you are running out of fuel go to fill station to refill, fuel icon indicating in map.";

    private WaitForSeconds fuelStartWait = new WaitForSeconds(0.5f);
    private WaitForSeconds fuelEndWait = new WaitForSeconds(0.01f);
    void Start()
    {
        fuelRefilledDialog.SetActive(false);
        fuelImageFill.fillAmount = 1;
        Singleton<GameManager>.Instance.fuelOutIndication = false;

        // Only the bar marked as the user's drains, and its first tick comes 5 seconds after
        // Start.
        if (isUserFuelBar)
        {
            isFuelRunning = true;
            InvokeRepeating("fuelDecreasing", 5f, 1f);
        }
        else
        {
            isFuelRunning = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
                
    }

    public void fuelDecreasing()
    {
        if(isFuelRunning)
        {
            if (fuelImageFill.fillAmount > 0)
            {
                // The GameManager flag makes the half-tank alert and station enabling happen once
                // until the next refill.
                if (fuelImageFill.fillAmount < 0.5f && !Singleton<GameManager>.Instance.fuelOutIndication)
                {
                    Singleton<GameManager>.Instance.fuelOutIndication = true;
                  

                    //enabling the fuel station parking after the indication.
                    fuelStationParkingMethod(true);

                    // Slides the alert panel to y 400 over 2 seconds; when the slide completes,
                    // the message starts typing.
                    LeanTween.moveY(fuelAlertDialog.GetComponent<RectTransform>(), 400f, 2f).setEase(LeanTweenType.easeOutQuad).setDelay(0.6f).setOnComplete(ShowTheTextStartCoRoutine);
                }
                      
                fuelImageFill.fillAmount = fuelImageFill.fillAmount - fuelReduceRate;
            }
            else
            {
                // Image.fillAmount is clamped to the 0 to 1 range, so the gauge settles at exactly
                // zero and this branch reports the loss.
                Singleton<GameManager>.Instance.gameFailReason = "Ran Out of Fuel";
                Singleton<GameManager>.Instance.gameStatus = "asd";
                Singleton<GameManager>.Instance.GameLoose(0);
            }
        }       
    }

    void ShowTheTextStartCoRoutine()
    {
        StartCoroutine(FuelInstruction());
    }

    IEnumerator FuelInstruction()
    {
        yield return fuelStartWait;
        fuelAlertText.text = string.Empty;

        // Adds one character about every 0.01 seconds, then slides the panel back up to y 950.
        foreach (char c in fuelOutText.ToCharArray())
        {
            yield return fuelEndWait;
            fuelAlertText.text += c.ToString();
        }
        LeanTween.moveY(fuelAlertDialog.GetComponent<RectTransform>(), 950f, 2f).setEase(LeanTweenType.easeOutQuad).setDelay(0.6f).setOnComplete(ShowTheTextStoptCoRoutine);
    }

    void ShowTheTextStoptCoRoutine()
    {
        StopCoroutine(FuelInstruction());
    }



    public void RefillTheFuel()
    {
        isFuelRunning = false;
        // Refilling starts after 2 seconds and adds one step every 0.01 seconds, so a half tank
        // refills in about 500 ticks, roughly 5 seconds.
        InvokeRepeating("FuelRefilling", 2f, 0.01f);
    }

    void FuelRefilling()
    {
        if (fuelImageFill.fillAmount < 1)
        {
            fuelImageFill.fillAmount = fuelImageFill.fillAmount + fuelReduceRate;
        }
        else
        {
            // Once the tank is full, the stations close again and the alert flag is cleared so the
            // next half-tank alert can fire. The timer paused by FuelParking then resumes along
            // with the drain.
            fuelStationParkingMethod(false);
            Singleton<GameManager>.Instance.fuelOutIndication = false;

            CancelInvoke("FuelRefilling");
            fuelRefilledDialog.SetActive(true);

            GameController.isTimerPaused = false;
            isFuelRunning = true;
        }
    }

    public void fuelStationParkingMethod(bool activeState)
    {
        foreach (GameObject fuelStation in fuelStationList)
        {
            // A station's BoxCollider is its trigger, so disabling it stops the station from
            // receiving trigger events.
            fuelStation.GetComponent<BoxCollider>().enabled = activeState;

        }
    }
}
