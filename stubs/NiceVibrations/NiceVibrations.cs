// Stand-in for MoreMountains Nice Vibrations (haptics): the scripts only import its namespace and
// call nothing, so it holds one empty type for that namespace to exist.
namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager { }
}
