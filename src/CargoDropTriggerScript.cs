/*
 * Reacts to a cargo object entering the drop zone: it flags success on the shared gameplay handler
 * and shows the parking trigger and marker, then after five seconds hides the cargo, the center
 * text and this zone.
 */
using UnityEngine;

public class CargoDropTriggerScript : MonoBehaviour {
	
	public GameObject planeParkingTrigger;
	public GameObject planeParkingMapMarker;
	public GameObject parachute;
	public GameObject dropAreaMapSprite;

	void OnTriggerEnter (Collider col){

		Debug.Log ("Trigger Enter");
		Debug.Log ("col.tag is: " + col.tag);

		if (col.tag == "Cargo") {
			// Keeps the entered cargo object so the delayed hide can deactivate it.
			parachute = col.gameObject;
			cargoDropSuccessfully ();

		}
	}

	void cargoDropSuccessfully(){
		Debug.Log ("Drop Success");
		Gameplay_Script_Handler.gsh.dropSuccess = true;
		Gameplay_Script_Handler.gsh.cargoDropButton.SetActive (false);
		Gameplay_Script_Handler.gsh.centerText.text = "Bingo!";
		Gameplay_Script_Handler.gsh.centerText.gameObject.SetActive (true);
		this.planeParkingTrigger.SetActive (true);
		this.planeParkingMapMarker.SetActive (true);
		this.dropAreaMapSprite.GetComponent<MapMarker> ().isActive = false;

		Invoke ("hideParachuteCamera", 5.0f);
	}

	void hideParachuteCamera(){
		// Skips deactivation if the stored object was destroyed during the delay.
		if (parachute) {
			parachute.SetActive (false);
		}
		Gameplay_Script_Handler.gsh.centerText.gameObject.SetActive (false);
		this.gameObject.SetActive (false);
	}
}
