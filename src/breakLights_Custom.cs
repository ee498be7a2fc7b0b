/*
 * Shows this object's brake-light visual while the parent car's brakeInput is above 0.35, using
 * the MeshRenderer, or the SpriteRenderer when lightShadow is set.
 */
using UnityEngine;

public class breakLights_Custom : MonoBehaviour
{
	RCC_CarControllerV3 carController;
	GameObject brakeLights;
	public bool lightShadow = false;
	

	// Use this for initialization
	void Start()
	{
		// Looks on this object and its ancestors once; LateUpdate then reads brakeInput every
		// frame.
		carController = GetComponentInParent<RCC_CarControllerV3>();
		brakeLights = gameObject;
	}
	
	// Update is called once per frame
	void LateUpdate()
	{
		if (!lightShadow) 
		{
			if (carController.brakeInput > 0.35)
			{
				brakeLights.GetComponent<MeshRenderer> ().enabled = true;
			}
			else
			{
				brakeLights.GetComponent<MeshRenderer> ().enabled = false;
			}
		} else if(lightShadow) 
		{
			if (carController.brakeInput > 0.35)
			{
				GetComponent<SpriteRenderer>().enabled = true;
			}
			else
			{
				GetComponent<SpriteRenderer>().enabled = false;
			}
		}


	}
}
