/*
 * Shows a question's text on a child Text component and fires the animator's "takecard" or
 * "hidecard" trigger. Awake caches both components, so ShowQuestion and HideQuestion depend on it
 * having run. RequireComponent ensures the Animator is present.
 */
using PrideTra.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace PrideTra.Games.KittenRescue
{
    [RequireComponent(typeof(Animator))]
    public sealed class Mole : MonoBehaviour
    {
        #region Fields

        private Text _text;
        private Animator _animator;

        #endregion

        #region Unity API

        private void Awake()
        {
            _text = transform.SafeGetChildComponent<Text>();
            _animator = GetComponent<Animator>();
        }

        #endregion

        #region Class Funtionality

        public void ShowQuestion(KittenRescueQuestion question)
        {
            _text.text = question.Value;
            _animator.SetTrigger("takecard");
        }

        public void HideQuestion()
        {
            _animator.SetTrigger("hidecard");
        }

        #endregion
    }
}
