using UnityEngine;

public class SpeedParticlesEnabler : MonoBehaviour
{
	public GameObject speedParticles;
	// Bool to keep track of if the speed effect is enabled or not
	public bool particlesEnabled;

	void Update()
	{
		// sqrMagnitude skips the square root: 1000 is about 31.6 units per second and 500 about
		// 22.4. The gap between the two stops flicker around one speed.
		if (GetComponent<Rigidbody>().velocity.sqrMagnitude > 1000 && !particlesEnabled)
		{
			// The player is going fast, and speed effects are not enabled
			// So now enable it to make it awesome
			particlesEnabled = true;
			particlesState(true);
		}
		else if (GetComponent<Rigidbody>().velocity.sqrMagnitude < 500 && particlesEnabled)
		{
			// The player is not going fast and speed effects are enabled
			// So now disable it to save resources and make it look cooler
			particlesEnabled = false;
			particlesState(false);
		}
	}

	void particlesState(bool active)
	{
		speedParticles.SetActive (active);
	}
}
