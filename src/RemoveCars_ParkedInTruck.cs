/*
 * Hides the assigned carsToRemove object when removeCars is called.
 */
using UnityEngine;

public class RemoveCars_ParkedInTruck : MonoBehaviour {

	public GameObject carsToRemove;

	public void removeCars ()
	{
		carsToRemove.SetActive (false);
	}
}
