// Stand-in for the RCC car package: the three components that the game wires up for a spawned car,
// with none of the package's driving, camera or touch input.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
}

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}

public class RCC_MobileButtons : MonoBehaviour
{
    public RCC_CarControllerV3[] carControllers;
}
