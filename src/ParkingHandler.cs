/*
 * Watches trigger contacts. The first Parking or Hurdle contact starts Level_Complete or
 * Level_Fail on gsh, then turns off those two checks.
 */
using UnityEngine;

public class ParkingHandler : MonoBehaviour
{
    bool shouldCheckCollision = true;

    bool isSecondSpot;
    LevelArchitecture levelArchitecture;


    private void OnTriggerEnter(Collider other)
    {
        if (shouldCheckCollision && other.gameObject.CompareTag("Parking"))
        {
            shouldCheckCollision = false;
            StartCoroutine(GameplayScriptHandler.gsh.Level_Complete());
        }
        else if (shouldCheckCollision && other.gameObject.CompareTag("Hurdle"))
        {
            shouldCheckCollision = false;
            StartCoroutine(GameplayScriptHandler.gsh.Level_Fail());
        }
        else if (other.gameObject.CompareTag("SecondSpot") && !isSecondSpot)
        {
            levelArchitecture = GameplayScriptHandler.gsh.levelArchitecture;
            levelArchitecture.SetPlayerPosition();
            isSecondSpot = true;
        }
    }

}
