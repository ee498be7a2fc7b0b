using UnityEngine;

/// <summary>
/// Level 10's cargo drop area and its map marker, switched on when the plane spawns.
/// </summary>
public class Level8Script : MonoBehaviour
{
    public GameObject cargoDropAreaCollider;
    public GameObject mapMarkercargoDropArea;
}
