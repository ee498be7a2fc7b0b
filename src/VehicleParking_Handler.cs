/*
 * Turns this object's trigger into a parking spot: while a car or plane stays inside, a shared UI
 * filler grows each physics step, and once it is full the spot either completes the level or hands
 * off to the next stage. The trigger callbacks set isFilling, isCar, isPlane and collidedVehicle;
 * FixedUpdate reads them. Hand-off activates the next spot and spawns a new car or plane through
 * SpawnVehicle_TypeHandler on gsh, while a final spot runs triggerCompleteEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SWS;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Vehicles.Aeroplane;

public class VehicleParking_Handler : MonoBehaviour
{
	[Header("--- Vehicle Parking Checker ---")]
	public bool carParking;
	public bool truckParking;
	public bool planeParking;

	[Header("--- Final Parking Spot? ---")]
	public bool isFinal;

	bool isFilling;
	bool levelCompleted;
	bool isCar;
	bool isPlane;

	public bool nextSpawnPlane;

	bool checkValue = true;

	GameObject collidedVehicle;
	Collider enteredCollider;

	public GameObject nextParkingCollider;
	public GameObject parkingInstruction;
	public GameObject levelCompleteCamera;
	public GameObject carsParkedInTruck;
	public GameObject spawnCarParkedPlane;
	public GameObject planeSpawnPoint;

	void Awake()
	{
		// Child 0 is expected to carry a SpriteRenderer; gsh must already be set when this Awake
		// runs.
		if (transform.childCount != 0) {
			transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = Gameplay_Script_Handler.gsh.parkingMap;
		}
	}

	void FixedUpdate()
	{
		// 0.009 per step: with a 0.02 s fixed step, 112 steps, about 2.24 s, take it from 0 past
		// 1; Image clamps fillAmount to 0..1, so it lands on exactly 1, which the equality checks
		// below rely on.
		if (isFilling && !levelCompleted) 
		{
			if (Gameplay_Script_Handler.gsh.parkingFiller.GetComponent<UnityEngine.UI.Image> ().fillAmount < 1f)
				Gameplay_Script_Handler.gsh.parkingFiller.GetComponent<UnityEngine.UI.Image> ().fillAmount += 0.009f;
		}

		if (isCar && !levelCompleted && Gameplay_Script_Handler.gsh.parkingFiller.GetComponent<UnityEngine.UI.Image> ().fillAmount == 1 && isFilling)
		{
			// Levels 7, 9, 10 and 16 also destroy the parent object of the collider that entered.
			if (Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 7 || Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 9 || Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 10 || 
				Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 16) {
				Destroy (enteredCollider.transform.parent.gameObject);
				Debug.Log (enteredCollider.transform.parent.name + " Other's Parent Destroy");
			}

			// Turning off the collider and renderer stops the spot from triggering again or being
			// seen.
			GetComponent<BoxCollider>().enabled = false;
			GetComponent<MeshRenderer>().enabled = false;
			
			if(isFinal)
			{
				StartCoroutine(triggerCompleteEvent());
			}
			else
			{
				// Clearing isFilling here keeps this block from running again on the next step.
				collidedVehicle.GetComponent<RCC_CarControllerV3>().mapCamera.SetActive(false);
				collidedVehicle.GetComponent<RCC_CarControllerV3>().mapSprite.SetActive(false);
				isFilling = false;
		
				if (!nextSpawnPlane) 
				{

					// Spawns cars[1] at level child 1; collidedVehicle still points at the parked
					// car, which is frozen below.
					Gameplay_Script_Handler.gsh.GetComponent<SpawnVehicle_TypeHandler>().spawnCarType (1, 1);

					if (nextParkingCollider)
					{
						nextParkingCollider.SetActive(true);
						Gameplay_Script_Handler.gsh.comingBack = true;
						if (parkingInstruction)
						{
							parkingInstruction.SetActive(true);
						}
					}

					if (carsParkedInTruck) {
						carsParkedInTruck.GetComponent<RemoveCars_ParkedInTruck> ().removeCars ();
					}
				}
				else if (nextSpawnPlane)
				{
					// Deactivating the parent also deactivates this object, so its FixedUpdate
					// stops after this step.
					gameObject.transform.parent.gameObject.SetActive (false);
					Gameplay_Script_Handler.gsh.checkType_VehicleForCamera (false);
					Gameplay_Script_Handler.gsh.GetComponent<SpawnVehicle_TypeHandler> ().spawnPlane (3);
					if (Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 9) 
					{
						// Level 9 alone enables GlobalFog on the camera's grandchild and activates
						// that object's first child.
						Gameplay_Script_Handler.gsh.instantiatedCam.transform.GetChild (0).GetChild (0).GetComponent<GlobalFog> ().enabled = true;
						Gameplay_Script_Handler.gsh.instantiatedCam.transform.GetChild (0).GetChild (0).GetChild (0).gameObject.SetActive (true);
					}
				}
			}
			
			// Runs for final and non-final spots alike, freezing the parked car in place.
			collidedVehicle.GetComponent<RCC_CarControllerV3>().canControl = false;
			collidedVehicle.GetComponent<Rigidbody>().isKinematic = true;
			Gameplay_Script_Handler.gsh.parkingFiller.transform.parent.gameObject.SetActive(false);
			// Resetting to 0 lets the next spot start its fill from empty.
			Gameplay_Script_Handler.gsh.parkingFiller.GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
			if (transform.childCount != 0) {
				transform.GetChild(0).gameObject.SetActive(false);
			}
		}
		else if (isPlane && !levelCompleted && Gameplay_Script_Handler.gsh.parkingFiller.GetComponent<UnityEngine.UI.Image>().fillAmount == 1 && isFilling)
		{
			// Plane branch: same pattern as the car branch, but the plane itself is not frozen.
			GetComponent<BoxCollider>().enabled = false;
			GetComponent<MeshRenderer>().enabled = false;
	
			if(isFinal)
			{
				StartCoroutine(triggerCompleteEvent());
			}
			else
			{
				isFilling = false;

				if (nextParkingCollider)
				{
					nextParkingCollider.SetActive(true);
				}

				if (spawnCarParkedPlane)
				{
					spawnCarParkedPlane.SetActive (true);
					// The object keeps its own height and takes the plane's x and z; a car then
					// spawns at level child 7 and this spot deactivates.
					spawnCarParkedPlane.transform.position = new Vector3 (collidedVehicle.transform.position.x, spawnCarParkedPlane.transform.position.y,
																		collidedVehicle.transform.position.z);
					Gameplay_Script_Handler.gsh.checkType_VehicleForCamera (true);
					Gameplay_Script_Handler.gsh.GetComponent<SpawnVehicle_TypeHandler> ().spawnCarType (1, 7);
					this.gameObject.SetActive (false);
				}
			}
	
			Gameplay_Script_Handler.gsh.parkingFiller.transform.parent.gameObject.SetActive(false);
			Gameplay_Script_Handler.gsh.parkingFiller.GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
		}
	}

	/// <summary>
	/// The car check runs first, so a root carrying both controllers counts as a car;
	/// enteredCollider is stored only for cars.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		if (col.transform.root.GetComponent<RCC_CarControllerV3>()) 
		{
			collidedVehicle = col.transform.root.gameObject;
			isFilling = true;
			isCar = true;
			isPlane = false;

			Gameplay_Script_Handler.gsh.parkingFiller.transform.parent.gameObject.SetActive (true);
			enteredCollider = col;

			Debug.Log (enteredCollider.transform.parent.name + "Other's Parent");
		}
		else if (col.transform.root.GetComponent<AeroplaneController>()) 
		{
			isCar = false;
			isPlane = true;
			isFilling = true;
			collidedVehicle = col.transform.root.gameObject;
			Gameplay_Script_Handler.gsh.parkingFiller.transform.parent.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Exit stops the fill but leaves fillAmount unchanged, so driving back in resumes from the
	/// same level.
	/// </summary>
	void OnTriggerExit(Collider col)
	{
		if (col.transform.root.GetComponent<RCC_CarControllerV3>())
		{
			isFilling = false;
			collidedVehicle = null;
			Gameplay_Script_Handler.gsh.parkingFiller.transform.parent.gameObject.SetActive(false);
		}
		else if (col.transform.root.GetComponent<AeroplaneController>()) 
		{
			isFilling = false;
			collidedVehicle = null;
			Gameplay_Script_Handler.gsh.parkingFiller.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Without an assigned camera, a car uses its controller's levelCompleteCamera and a plane its
	/// last child.
	/// </summary>
	IEnumerator triggerCompleteEvent()
	{
		if (levelCompleteCamera)
		{
			levelCompleteCamera.SetActive (true);
		}
		else if(isCar && !isPlane)
		{
			levelCompleteCamera = collidedVehicle.GetComponent<RCC_CarControllerV3> ().levelCompleteCamera;
		}
		else if(isPlane && !isCar)
		{
			levelCompleteCamera = collidedVehicle.transform.GetChild (collidedVehicle.transform.childCount-1).gameObject;
		}

		levelCompleteCamera.SetActive (true);

		// Set before the first yield so FixedUpdate, where isFilling is still true, does not start
		// this coroutine again during the 6 s wait.
		levelCompleted = true;

		Gameplay_Script_Handler.gsh.hide_all_game_play_buttons();
		
		yield return new WaitForSeconds(6);
		
		Gameplay_Script_Handler.gsh.level_complete_dailoug();

		Destroy (this.gameObject);		
	}
}
