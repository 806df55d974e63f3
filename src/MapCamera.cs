using UnityEngine;

/// <summary>The menu camera over the level map; disabled while a full-screen page covers the map.</summary>
public class MapCamera : MonoBehaviour
{
}
