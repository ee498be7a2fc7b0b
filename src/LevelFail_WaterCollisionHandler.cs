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
        // the fail is immediate. gsh is null once the level has ended, so a hit after that does
        // nothing, and one during the wait reaches a handler that ignores the second result.
        Gameplay_Script_Handler gsh = Gameplay_Script_Handler.gsh;
        if (gsh == null)
        {
            yield break;
        }
        if (gsh.instantiatedCam.GetComponent<UnityStandardAssets.Cameras.AutoCam>())
        { gsh.instantiatedCam.GetComponent<UnityStandardAssets.Cameras.AutoCam>().SetTarget(null); yield return new WaitForSeconds(3); }
        gsh.level_fail_dailoug();
    }
}
