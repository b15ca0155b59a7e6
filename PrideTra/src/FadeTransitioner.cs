/*
 * Draws a full-screen white overlay through OnGUI, and Update moves its alpha toward a target, so
 * FadeOut covers the screen and FadeIn reveals it again. The overlay colour lives in a one-pixel
 * texture that is rewritten on each animating frame. IsAnimating tells callers whether the alpha
 * has yet to reach its target.
 */
using PrideTra.Audio;
using PrideTra.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace PrideTra
{
    public sealed class FadeTransitioner : MonoSingleton<FadeTransitioner>
    {        
        /// <summary>
        /// Alpha units per second of unscaled time, so a full fade takes about a third of a second
        /// and still runs when timeScale is zero.
        /// </summary>
        static readonly float fadeSpeed = 3;
        
        Texture2D _fadeTexture;
        Color _color = new Color(1, 1, 1, 0);
        float _target;
        GUIStyle _backgroundStyle = new GUIStyle();
        int _GUIDepth = -1000;

        AudioClip _transitionAudio;

        public bool IsAnimating { get; private set; }
        
        /// <summary>
        /// Loads the clip from Resources on first use, then reuses the cached clip.
        /// </summary>
        AudioClip TransitionAudio { get { return _transitionAudio != null ? _transitionAudio : (_transitionAudio = Resources.Load<AudioClip>(path: "Transition")); } }

        void Awake()
        {
            _fadeTexture = new Texture2D(width:1, height:1);
            _backgroundStyle.normal.background = _fadeTexture;
        }

        void Update()
        {
            var alpha = _color.a;
            IsAnimating = _target != alpha;

            if (IsAnimating)
            {
                var direction = Mathf.Sign(_target - alpha);
                // Clamping stops the step at 0 or 1. The code only ever sets the target to exactly
                // 0 or 1, so the alpha lands on it and IsAnimating turns false on the next frame.
                _color.a = Mathf.Clamp01(alpha + direction * fadeSpeed * Time.unscaledDeltaTime);
                _fadeTexture.SetPixel(x:0, y:0, color: _color);
                _fadeTexture.Apply();
            }
        }

        void OnGUI()
        {
            if(_color.a <= 0)
                return;
            GUI.depth = _GUIDepth;			
            // The rectangle starts 10 pixels off-screen and is 10 pixels larger than the screen,
            // so the screen edges are covered.
            GUI.Label(new Rect(x:-10, y:-10, width: Screen.width+10, height: Screen.height+10), _fadeTexture, _backgroundStyle);
        }

        public void FadeIn()
        {
            _target = 0;
        }

        public void FadeOut()
        {
            AudioSourceData audio = new AudioSourceData();
            audio.SetToAudioSourceDefaults();
            audio.outputAudioMixerGroup = MonoSingleton<AudioMixerController>.Instance.TransitionEffectGroup;
            audio.clip = TransitionAudio;
            AudioSourcePool.Play(audio);

            _target = 1;
        }
    }
}
