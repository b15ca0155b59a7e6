using UnityEngine;

namespace PrideTra.Helpers
{
    /// <summary>
    /// Shows the frame rate in the top left corner of the screen.
    /// </summary>
    public sealed class FPSDisplay : MonoBehaviour
    {
        private float _frameTime;

        void Update()
        {
            // Moves a tenth of the way to each new frame time, so the number does not flicker.
            _frameTime += (Time.unscaledDeltaTime - _frameTime) * 0.1f;
        }

        void OnGUI()
        {
            GUI.Label(new Rect(10, 10, 200, 20), string.Format("{0:0} fps", 1f / _frameTime));
        }
    }
}
