/// <summary>Whether the map's plane plays its state animation (off while the hangar is open).</summary>
public static class PlaneState
{
    public static bool ActivePlaneState = true;
}
