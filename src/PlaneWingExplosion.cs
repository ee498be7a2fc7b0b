/*
 * When enabled, shows the explosion at once and the fire two seconds later.
 */
using UnityEngine;
using System.Collections;

public class PlaneWingExplosion : MonoBehaviour {

	public GameObject explosion;
	public GameObject fire;

	void OnEnable ()
	{
		explosion.SetActive (true);
		StartCoroutine (delayedFireStarted ());
	}

	IEnumerator delayedFireStarted ()
	{
		yield return new WaitForSeconds (2f);
		fire.SetActive (true);
	}
}
