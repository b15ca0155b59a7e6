using PrideTra.Helpers;

namespace PrideTra.Audio
{
    /// <summary>
    /// How AudioSourcePool plays a clip: on the solo track (stopping the previous solo clip) and
    /// with a callback run once when the clip ends or is stopped.
    /// </summary>
    public class ActivationParams
    {
        public bool isOnSoloTrack;
        public CallbackHandle callback;
    }
}
