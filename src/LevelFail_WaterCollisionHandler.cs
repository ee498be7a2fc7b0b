using System.Collections;

using UnityEngine;

public class LevelFail_WaterCollisionHandler : MonoBehaviour
{
    /// <summary>
    /// The vehicle fails when it enters a trigger tagged "Water".
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.transform.tag.Equals("Water"))
        {
            StartCoroutine(delayedWaterCollided());
        }
    }

    IEnumerator delayedWaterCollided()
    {
        // The camera lets go of the vehicle for 3 seconds before the fail dialog; with no AutoCam
        // the fail is immediate. gsh is null after the level ends, so a later hit would throw.
        if (Gameplay_Script_Handler.gsh.instantiatedCam.GetComponent<UnityStandardAssets.Cameras.AutoCam>())
        { Gameplay_Script_Handler.gsh.instantiatedCam.GetComponent<UnityStandardAssets.Cameras.AutoCam>().SetTarget(null); yield return new WaitForSeconds(3); }
        Gameplay_Script_Handler.gsh.level_fail_dailoug();
    }
}
