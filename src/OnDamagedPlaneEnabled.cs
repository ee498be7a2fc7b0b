/*
 * Six seconds after this component is enabled, opens the gameplay level-fail dialog, provided the
 * gameplay handler exists.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Vehicles.Aeroplane;

public class OnDamagedPlaneEnabled : MonoBehaviour {

	void OnEnable ()
	{
		StartCoroutine (deleyLevelFail ());
	}

	IEnumerator deleyLevelFail ()
	{
		yield return new WaitForSeconds (6f);
		if (Gameplay_Script_Handler.gsh != null) {
			Gameplay_Script_Handler.gsh.level_fail_dailoug ();
		}
	}
}
