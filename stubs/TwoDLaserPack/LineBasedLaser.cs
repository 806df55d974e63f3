// Stand-in for the 2D Laser Pack's line laser: switching the laser on or off shows or hides its
// line (nothing is drawn here).
using UnityEngine;

namespace TwoDLaserPack
{
    public class LineBasedLaser : MonoBehaviour
    {
        public void SetLaserState(bool enabledStatus)
        {
            var line = GetComponent<LineRenderer>();
            if (line != null) line.enabled = enabledStatus;
        }
    }
}
