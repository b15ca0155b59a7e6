// Stand-in for AClockworkBerry's ScreenLogger, which shows the log on screen; here the switch is only stored.
using UnityEngine;

namespace AClockworkBerry
{
    public class ScreenLogger : MonoBehaviour
    {
        public bool ShowLog { get; set; }
    }
}
