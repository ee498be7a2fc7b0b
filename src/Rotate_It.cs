using UnityEngine;

/// <summary>
/// Spins a wheel about its X axis; speed is in turns a second of scaled time, and 0 stops it.
/// </summary>
public class Rotate_It : MonoBehaviour
{
    public float speed;

    void Update()
    {
        transform.Rotate(speed * 360 * Time.deltaTime, 0, 0);
    }
}
