/*
 * Pins the object to its start rotation by restoring it after every frame's Update.
 */
using UnityEngine;

public class StopRotationGameObject : MonoBehaviour {

	public Quaternion iniRot;
	
	// Use this for initialization
	void Awake ()
    {
        iniRot = transform.rotation;
    }

    private void LateUpdate()
    {
		transform.rotation = iniRot;
    }
}
