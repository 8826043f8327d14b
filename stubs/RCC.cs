// Stand-in for the car-controller asset (RCC): its settings, car and camera scripts with the
// members this project sets. Car physics is not rebuilt; the host moves the car.
using UnityEngine;

public class RCC_Settings
{
    public static readonly RCC_Settings Instance = new RCC_Settings();
    public bool useSteeringWheelForSteering;
    public bool useAccelerometerForSteering;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
}

public class RCC_Camera : MonoBehaviour
{
    public RCC_CarControllerV3 playerCar;
}
