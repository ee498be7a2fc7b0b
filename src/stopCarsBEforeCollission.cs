using UnityEngine;
using SWS;

/// <summary>
/// Sits on a trigger child of a spline-moving vehicle. It stops the vehicle while another vehicle,
/// the player or a robot is inside, and resumes at speed 5 once the last of them has left.
/// </summary>
public class stopCarsBEforeCollission : MonoBehaviour
{
	splineMove MoveController;
	int vehiclesInside;
	
	void Start () {
		MoveController = this.gameObject.GetComponent<splineMove>();
	}
	
	void OnTriggerEnter(Collider other)
	{
		Debug.Log ("OnTriggerEnter");
		if (other.gameObject.tag == "Vehicle" || other.gameObject.tag == "colPlayer" || other.gameObject.tag == "Robot")
		{
			Debug.Log ("OnTriggerEnter lalalalalalalaala");
			vehiclesInside++;

			gameObject.transform.parent.GetComponent<splineMove> ().ChangeSpeed (0);

			for (int i = 0; i < 4; i++) {
				// Parent children 2 to 5 are taken as the four wheels, so the parent needs at
				// least six children.
				gameObject.transform.parent.GetChild (i + 2).GetComponent<Rotate_It> ().speed =0;
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Vehicle" || other.gameObject.tag == "colPlayer" || other.gameObject.tag == "Robot")
		{
			vehiclesInside--;
			if (vehiclesInside > 0) {
				return;
			}
			gameObject.transform.parent.GetComponent<splineMove> ().ChangeSpeed (5);

			for (int i = 0; i < 4; i++) {
				gameObject.transform.parent.GetChild (i + 2).GetComponent<Rotate_It> ().speed =5f;
			}
		}
	}

	public void stopTyres()
	{
		for (int i = 0; i < 4; i++) {
			gameObject.transform.parent.GetChild (i + 2).GetComponent<Rotate_It> ().speed = 0f;
		}
	}
}
