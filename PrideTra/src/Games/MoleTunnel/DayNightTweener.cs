/*
 * Steps the scene from its starting daylight toward configured night values, one step per
 * completed exercise. Awake records the scene's initial light colors, light rotation, fog color
 * and skybox tint as the day end of every blend. It also derives an ellipse center for the sun and
 * for the moon. On each ExerciseCompletedMessage, every value tweens in parallel to its day-night
 * blend for the fraction of exercises done. The sun and moon tweens drive angle fields, which the
 * setters turn into positions through ElypsePoint, and gizmos draw the same ellipses in the
 * editor.
 */
using UnityEngine;
using DG.Tweening;
using PrideTra.Messages;

namespace PrideTra.Games.MoleTunnel
{
    public class DayNightTweener : MonoBehaviour
    {
        [SerializeField] private Light _light;
        [SerializeField] private Color _nightLightColor = Color.black;
        [SerializeField] private Light _indirectLight;
        [SerializeField] private Color _nightIndirectLightColor = Color.black;
        [SerializeField] private Vector3 _nightLightRotation = Vector3.forward;

        /// <summary>
        /// Horizontal and vertical radii of the sun's ellipse; the moon fields below work the same
        /// way.
        /// </summary>
        [SerializeField] private Vector2 _sunElypse;
        [SerializeField] private Transform _sun;
        [SerializeField] private float _sunStartDegrees;
        [SerializeField] private float _sunEndDegrees;
        [SerializeField] private Vector2 _moonElypse;
        [SerializeField] private Transform _moon;
        [SerializeField] private float _moonStartDegrees;
        [SerializeField] private float _moonEndDegrees;
        [SerializeField] private Color _nightFogColor = Color.black;
        [SerializeField] private Color _nightSkyboxColor = Color.black;

        [SerializeField] private float _tweenDuration = 1;
        [SerializeField] private Ease _tweenEase = Ease.InOutCubic;

        private Color _dayLightColor;
        private Color _dayIndirectLightColor;
        private Quaternion _dayLightRotation;
        private Color _dayFogColor;
        private Color _daySkyboxColor;
        private Vector3 _sunCenter;
        private Vector3 _moonCenter;
        /// <summary>
        /// Current angles in degrees, read and written by the angle tweens, so each new tween
        /// starts where the last one left the body.
        /// </summary>
        private float _sunAngle;
        private float _moonAngle;

        void Awake()
        {
            // Make material instance so we don't update the shared material at play mode
            RenderSettings.skybox = new Material(RenderSettings.skybox);

            // These starting values become the day end of every later Lerp, so they must be
            // captured before any tween runs.
            _dayLightColor = _light.color;
            _dayIndirectLightColor = _indirectLight.color;
            _dayLightRotation = _light.transform.rotation;

            _dayFogColor = RenderSettings.fogColor;
            _daySkyboxColor = RenderSettings.skybox.GetColor("_Tint");

            // The center is the current position minus the offset at the start angle, so the body
            // stays where it is at start. Example: ellipse (3, 2) at 90 degrees gives offset (0,
            // 2, 0), so a sun at (5, 4, 0) gets center (5, 2, 0).
            _sunCenter = _sun.transform.position - ElypsePoint(_sunElypse, _sunStartDegrees);
            _sunAngle = _sunStartDegrees;
            _moonCenter = _moon.transform.position - ElypsePoint(_moonElypse, _moonStartDegrees);
            _moonAngle = _moonStartDegrees;
            MessageSystem.AddListener<ExerciseCompletedMessage>(OnExerciseCompleted);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseCompletedMessage>(OnExerciseCompleted);
        }

        void OnExerciseCompleted(ExerciseCompletedMessage message, object sender)
        {
            // For example, with numberOfExercises 4 and ExerciseNumber 1, t = (1 + 1) / 4 = 0.5,
            // so every value tweens to halfway between day and night.
            var t = (message.ExerciseNumber + 1f) / MoleTunnelController.numberOfExercises;

            // Instead of tweening from day color to night color, we simply tween from init-night color value.
            // So this is how we achieve day-to-night-change based on current progress.
            var lightColorTween = _light.DOColor(Color.Lerp(_dayLightColor, _nightLightColor, t), _tweenDuration).SetEase(_tweenEase);
            var indirectLightColorTween = _indirectLight.DOColor(Color.Lerp(_dayIndirectLightColor, _nightIndirectLightColor, t), _tweenDuration).SetEase(_tweenEase);
            var lightRotationTween = _light.transform.DORotateQuaternion(Quaternion.Lerp(_dayLightRotation, Quaternion.Euler(_nightLightRotation), t), _tweenDuration).SetEase(_tweenEase);

            var fogColorTween = DOTween.To(() => RenderSettings.fogColor, (c) => RenderSettings.fogColor = c, Color.Lerp(_dayFogColor, _nightFogColor, t), _tweenDuration);
            var skyboxColorTween = RenderSettings.skybox.DOColor(Color.Lerp(_daySkyboxColor, _nightSkyboxColor, t), "_Tint", _tweenDuration);
            // Targets come from the start angle and t, not the current angle, so each tween lands
            // on the absolute angle for this progress; the setter stores the angle and moves the
            // sun in one step.
            var sunAngleTween = DOTween.To(() => _sunAngle, (a) => { _sun.position = ElypsePoint(_sunElypse, _sunAngle = a) + _sunCenter; }, _sunStartDegrees + (_sunEndDegrees - _sunStartDegrees) * t, _tweenDuration).SetEase(_tweenEase);
            var moonAngleTween = DOTween.To(() => _moonAngle, (a) => { _moon.position = ElypsePoint(_moonElypse, _moonAngle = a) + _moonCenter; }, _moonStartDegrees + (_moonEndDegrees - _moonStartDegrees) * t, _tweenDuration).SetEase(_tweenEase);

            // Append adds the first tween and each Join starts the next at the same moment, so all
            // seven run in parallel.
            var sequence = DOTween.Sequence();
            sequence.Append(lightColorTween);
            sequence.Join(indirectLightColorTween);
            sequence.Join(lightRotationTween);
            sequence.Join(fogColorTween);
            sequence.Join(skyboxColorTween);
            sequence.Join(sunAngleTween);
            sequence.Join(moonAngleTween);
        }

        void OnDrawGizmosSelected()
        {
            CelestialBodyGizmos(_sun, _sunCenter, _sunElypse, _sunStartDegrees, _sunEndDegrees);
            CelestialBodyGizmos(_moon, _moonCenter, _moonElypse, _moonStartDegrees, _moonEndDegrees);
        }

        void CelestialBodyGizmos(Transform body, Vector3 midPoint, Vector2 elypse, float startDegrees, float endDegrees)
        {
            if (body != null)
            {
                // Awake has not run outside play mode, so the center is derived from the body's
                // current position and the gizmos follow edits.
                if (!Application.isPlaying)
                {
                    midPoint = body.position - ElypsePoint(elypse, startDegrees);
                }

                // 180 segments of 360 / 180 = 2 degrees each trace the whole ellipse, shaded from
                // red at the start angle to green.
                var count = 180;
                float step = 360 / count;

                // Draw full elypse
                for (var i = 0; i < count; i++)
                {
                    var degrees1 = startDegrees + step * i;
                    var degrees2 = startDegrees + step * (i + 1);

                    Gizmos.color = Color.Lerp(Color.red, Color.green, (float)i / (float)count);
                    Gizmos.DrawLine(ElypsePoint(elypse, degrees1) + midPoint, ElypsePoint(elypse, degrees2) + midPoint);
                }

                count = 32;
                // The tween range is split into 32 equal segments; for example, start 0 and end
                // 180 give steps of 5.625 degrees.
                step = (endDegrees - startDegrees) / count;

                // Draw tween range
                Gizmos.color = Color.blue;
                for (var i = 0; i < count; i++)
                {
                    var degrees1 = startDegrees + step * i;
                    var degrees2 = startDegrees + step * (i + 1);

                    Gizmos.DrawLine(ElypsePoint(elypse, degrees1) + midPoint, ElypsePoint(elypse, degrees2) + midPoint);
                }

                var endpoint = ElypsePoint(elypse, endDegrees) + midPoint;
                Gizmos.color = Color.blue;
                Gizmos.DrawLine(body.position, midPoint);
                Gizmos.color = Color.green;
                Gizmos.DrawLine(endpoint, midPoint);
                Gizmos.DrawWireSphere(endpoint, 1);
            }
        }

        static Vector3 ElypsePoint(Vector2 elypse, float degrees)
        {
            // Offset from the ellipse center at an angle in degrees, with x and y scaled by the
            // two radii and z kept at zero.
            var angle = Mathf.Deg2Rad * degrees;
            return new Vector3(Mathf.Cos(angle) * elypse.x, Mathf.Sin(angle) * elypse.y, 0);
        }
    }
}
