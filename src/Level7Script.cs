using UnityEngine;

/// <summary>
/// Level 7's cargo drop area and its map marker, switched on when the plane spawns.
/// </summary>
public class Level7Script : MonoBehaviour
{
    public GameObject cargoDropAreaCollider;
    public GameObject mapMarkercargoDropArea;
}
