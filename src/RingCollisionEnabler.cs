/*
 * Forms a chain of fly-through rings. When an object whose root is tagged Player enters, the ring
 * dings, reveals nextRing and destroys itself. Optional flags can hand the plane to AI control and
 * spawn a flying car at spawnPoint. Others damage the plane by enabling PlaneWingExplosion,
 * removing its propeller animators, and overriding engine, aerodynamic and lift values.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Aeroplane;
using UnityStandardAssets.Vehicles.Car;

public class RingCollisionEnabler : MonoBehaviour {

	public GameObject nextRing;
	public bool spawnFlyingCarHere;
	public bool spawnExplosionHere;
	public Transform spawnPoint;
	AeroplanePropellerAnimator[] planeAnimators;

	void OnTriggerEnter (Collider col)
	{
		if (col.transform.root.CompareTag ("Player")) {    /*Yes i know its lazy to tag :|*/
			// Turned off at once because Destroy only takes effect at the end of the frame.
			GetComponent <BoxCollider> ().enabled = false;
			
			#region Dind Sound
			if (SoundManager_Script._instance != null) {
				SoundManager_Script._instance.dingSoundEffect ();
			}
			#endregion
			if (nextRing != null)
				nextRing.SetActive (true);

			if (spawnFlyingCarHere) {
				Gameplay_Script_Handler.gsh.currentPlayer.GetComponent <AeroplaneUserControl4Axis> ().enabled = false;
				Gameplay_Script_Handler.gsh.currentPlayer.GetComponent <AeroplaneAiControl> ().enabled = true;

				Gameplay_Script_Handler.gsh.spawnFlyingCar (spawnPoint);
			}

			if (spawnExplosionHere) {
				// Enabling this component runs its OnEnable, so the explosion appears now and the
				// fire two seconds later.
				col.transform.root.GetComponent <PlaneWingExplosion> ().enabled = true;
				planeAnimators = col.transform.root.GetComponents <AeroplanePropellerAnimator> ();

				for (int i = 0; i < planeAnimators.Length; i++) {
					Destroy (planeAnimators [i]);
				}
				col.transform.root.GetComponent <AeroplaneController> ().setMaxEnginePower (10);
				col.transform.root.GetComponent <AeroplaneController> ().m_AerodynamicEffect = 0.015f;
				col.transform.root.GetComponent <AeroplaneController> ().m_Lift = 0.009f;
			}

			Destroy (gameObject);
		}
	}


}
