/*
 * Holds a level's ordered spawn points. Start selects the first point and creates the car from
 * gsh.MainCars[0], linking it to the camera and mobile controls. Later SetPlayerPosition calls
 * advance the point, and SpawnPlayer(true) moves the car to it.
 */
using UnityEngine;

public class LevelArchitecture : MonoBehaviour {

	public Transform[] PlayerSpawnPositions;

	Transform mMainPlayer;
	Transform mCurrentPosition;
	int count = 0;
	// Use this for initialization
	void Start () {

		SetPlayerPosition ();
		SpawnPlayer (false);

	}

	public void SpawnPlayer(bool isAlive)
	{
		if (isAlive) {
			mMainPlayer.transform.position = mCurrentPosition.position;
			mMainPlayer.transform.rotation = mCurrentPosition.rotation;
		} else {
			mMainPlayer = Instantiate (GameplayScriptHandler.gsh.MainCars [0], mCurrentPosition.position, mCurrentPosition.rotation);
            GameplayScriptHandler.gsh.Rcc_Camera.playerCar = mMainPlayer;
            GameplayScriptHandler.gsh.CarControls.GetComponent<RCC_MobileButtons>().carControllers = FindObjectsOfType<RCC_CarControllerV3>();
		}
	}

	public void SetPlayerPosition()
	{
		// Each call moves one point forward, and calling it more times than there are entries runs
		// past the array.
		mCurrentPosition = PlayerSpawnPositions [count];
		count++;
    }
}
