/*
 * Spawns the player's vehicle at a child transform of the current level object, hands it to the
 * scene camera and records it on the shared gameplay handler as currentPlayer. Cars and trucks go
 * to an RCC_Camera at different distance and height, while the plane goes to an AutoCam and also
 * turns on the plane mini map pointed at it. All state lives on the static gsh handler, so gsh and
 * its instantiatedCam must exist before any spawn call.
 */
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.Cameras;


public class SpawnVehicle_TypeHandler : MonoBehaviour
{
	[Header("--- Vehicle Types ---")]
	public GameObject airplane;
	/// <summary>
	/// Indexed by carIndex; an index outside the array throws IndexOutOfRangeException.
	/// </summary>
	public GameObject[] cars;
	public GameObject[] trucks;


	/// <summary>
	/// carIndex indexes cars and childNumber picks the spawn child of the current level. Cars get a
	/// close camera, 8 back and 4 up, and the plane mini map is hidden.
	/// </summary>
	public void spawnCarType(int carIndex, int childNumber)
	{
		Gameplay_Script_Handler.gsh.planeMiniMap.SetActive(false);

		// Position and rotation both come from the same child of totalLevels[selectedLevel_Prefs];
		// GetChild throws if childNumber is not below that level's child count.
		GameObject vehicle = Instantiate(cars [carIndex],
			Gameplay_Script_Handler.gsh.totalLevels [Gameplay_Script_Handler.gsh.selectedLevel_Prefs].transform.GetChild(childNumber).position,
			Gameplay_Script_Handler.gsh.totalLevels [Gameplay_Script_Handler.gsh.selectedLevel_Prefs].transform.GetChild(childNumber).rotation);
		Gameplay_Script_Handler.gsh.instantiatedCam.GetComponent<RCC_Camera> ().SetPlayerCar (vehicle);
		Gameplay_Script_Handler.gsh.instantiatedCam.GetComponent<RCC_Camera> ().distance = 8;
		Gameplay_Script_Handler.gsh.instantiatedCam.GetComponent<RCC_Camera> ().height = 4;
		Gameplay_Script_Handler.gsh.currentPlayer = vehicle;
	}
	/// <summary>
	/// Same spawn as spawnCarType, but the mini map is left as it is.
	/// </summary>
	public void spawnTruckType(int truckIndex, int childNumber)
	{
		GameObject vehicle = Instantiate (trucks [truckIndex],
			Gameplay_Script_Handler.gsh.totalLevels [Gameplay_Script_Handler.gsh.selectedLevel_Prefs].transform.GetChild(childNumber).position,
			Gameplay_Script_Handler.gsh.totalLevels [Gameplay_Script_Handler.gsh.selectedLevel_Prefs].transform.GetChild(childNumber).rotation);
		Gameplay_Script_Handler.gsh.instantiatedCam.GetComponent<RCC_Camera> ().SetPlayerCar (vehicle);
		Gameplay_Script_Handler.gsh.currentPlayer = vehicle;
		// Trucks get the camera 18 back and 8 up, more than twice the car's distance.
		Gameplay_Script_Handler.gsh.instantiatedCam.GetComponent<RCC_Camera> ().distance = 18;
		Gameplay_Script_Handler.gsh.instantiatedCam.GetComponent<RCC_Camera>().height = 8;
	}
	public void spawnPlane(int childNumber)
	{
		GameObject vehicle = Instantiate(airplane,
			Gameplay_Script_Handler.gsh.totalLevels [Gameplay_Script_Handler.gsh.selectedLevel_Prefs].transform.GetChild(childNumber).position,
			Gameplay_Script_Handler.gsh.totalLevels [Gameplay_Script_Handler.gsh.selectedLevel_Prefs].transform.GetChild(childNumber).rotation);

		// The camera follows the plane's first child, not its root transform.
		Gameplay_Script_Handler.gsh.instantiatedCam.GetComponent<AutoCam> ().SetTarget (vehicle.transform.GetChild(0));
		Gameplay_Script_Handler.gsh.currentPlayer = vehicle;  

		Gameplay_Script_Handler.gsh.planeMiniMap.SetActive(true);
		Gameplay_Script_Handler.gsh.planeMiniMap.GetComponent<MapCanvasController> ().playerTransform = vehicle.transform;

		// Only for levels 7 and 10 does the handler also set up its cargo canvas, after
		// currentPlayer already holds the plane.
		if (Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 7 || Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 10)
		{
			Gameplay_Script_Handler.gsh.initializeCargoCanvarAndUpdatePrefab (Gameplay_Script_Handler.gsh.selectedLevel_Prefs);
		}
	}
}
