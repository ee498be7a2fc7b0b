/*
 * Fires when a collider whose root carries RCC_CarControllerV3 enters. It shows nextObjective,
 * hides this marker so it fires only once, and plays the ding.
 */
using UnityEngine;

public class ObjectiveNotifier_Handler : MonoBehaviour
{

    public GameObject nextObjective;

    void OnTriggerEnter(Collider col)
    {
        if (col.transform.root.GetComponent<RCC_CarControllerV3>())
        {
            nextObjective.SetActive(true);
            gameObject.SetActive(false);

            #region Dind Sound
            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.dingSoundEffect();
            }
            #endregion
        }
    }
}
