using UnityEngine;

/// <summary>
/// Moves its object toward target at speed units a second of scaled time and stops on it.
/// </summary>
public class MoveTowardPointScript : MonoBehaviour
{
    public Transform target;
    public float speed;

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
    }
}
