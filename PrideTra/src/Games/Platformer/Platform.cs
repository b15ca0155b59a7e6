/*
 * An answer platform that shows one answer, reacts to taps and to the bear landing on it, and
 * reports each outcome through MessageSystem. A tap counts only after UnFold has opened the
 * platform and SetClickable has enabled it, and only while the platform is not yet selected. Such
 * a tap tints the platform with the good or bad colour and broadcasts a correct- or wrong-answer
 * message. When a BearJumpedOnTransformMessage names this platform's jump target, a wrong answer
 * fails and reports a bad platform, while a correct answer bounces.
 */
using DG.Tweening;
using PrideTra.Audio;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PrideTra.Games.Platformer
{
    [RequireComponent(typeof(Animator))]
    public class Platform : MonoBehaviour, IPointerDownHandler
    {
        [SerializeField]
        private Transform _jumpTarget;
        [SerializeField]
        private Text _text;
        [SerializeField]
        private Color _goodColor = Color.white;
        [SerializeField]
        private Color _badColor = Color.white;
        [SerializeField]
        private float _colorLerpTime = 0.25f;


        private Animator _animator;
        private bool _clickable;
        /// <summary>
        /// Material colour captured in Awake; Deselect tweens back to it.
        /// </summary>
        private Color _defaultColor;
        private Renderer _renderer;

        public bool IsCorrectAnswer { get; private set; }
        public bool Selected { get; private set; }
        public bool UnFolded { get; private set; }

        public Transform JumpTarget
        {
            get
            {
                return _jumpTarget;
            }
        }

        private void Awake()
        {
            _animator = GetComponent<Animator>();
            _renderer = GetComponentInChildren<Renderer>();
            // Reading Renderer.material gives this renderer its own material instance, so colour
            // tweens affect only this platform.
            _defaultColor = _renderer.material.color;
            // Subscribed in Awake and removed in OnDestroy, so a destroyed platform stops
            // receiving bear landings.
            MessageSystem.AddListener<BearJumpedOnTransformMessage>(OnBearJumpedOnTransform);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<BearJumpedOnTransformMessage>(OnBearJumpedOnTransform);
        }

        public void SetAnswer(string answer, bool correctAnswer)
        {
            _text.text = answer;
            IsCorrectAnswer = correctAnswer;
        }

        private void OnBearJumpedOnTransform(BearJumpedOnTransformMessage message, object sender)
        {
            // Reference comparison: every platform hears every landing, and only the one whose
            // target matches responds.
            if (message.JumpedOnTransform == _jumpTarget)
            {
                JumpedOn();
            }
        }

        public void SetClickable(bool clickable)
        {
            _clickable = clickable;
        }

        public void JumpedOn()
        {
            if (!IsCorrectAnswer)
            {
                MessageSystem.BroadCastToOthers(new BearStandsOnBadPlatformMessage(this), this);
                Fail();
                // Cleared after a failed landing, so taps are ignored until UnFold runs again.
                UnFolded = false;
            }
            else
            {
                Bounce();
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (UnFolded && _clickable && !Selected)
            {
                Hit();
                // Selected is set here and cleared only by Deselect, so further taps on this
                // platform do nothing until then.
                Selected = true;

                AudioSourcePool.PlayUserInteraction();

                if (IsCorrectAnswer)
                {
                    SetColorPlatform(_goodColor);
                    MessageSystem.BroadCastToOthers(new CorrectAnswerSelectedMessage(), this);
                }
                else
                {
                    SetColorPlatform(_badColor);
                    MessageSystem.BroadCastToOthers(new WrongAnswerSelectedMessage(), this);
                }
            }
        }

        public void Deselect()
        {
            Selected = false;
            SetColorPlatform(_defaultColor);
        }

        private void SetColorPlatform(Color color)
        {
            // DOTween fades the material colour over _colorLerpTime seconds instead of switching
            // it at once.
            _renderer.material.DOColor(color, _colorLerpTime);
        }

        public void SetPlatformFloorInformation(int floorLevel)
        {
            _animator.SetInteger("floor", floorLevel);
        }

        public void Fail()
        {
            _animator.SetTrigger("fail");
        }

        public void Bounce()
        {
            MessageSystem.BroadCastToOthers(new PlatfromBouncedMessage(), this);
            _animator.SetTrigger("impact");
        }

        public void UnFold()
        {
            MessageSystem.BroadCastToOthers(new PlatfromUnfoldMessage(), this);
            _animator.SetTrigger("foldopen");
            UnFolded = true;
        }

        public void Hit()
        {
            _animator.SetTrigger("hit");
        }

        public void OnCollapseAnimEvent()
        {
            MessageSystem.BroadCastToOthers(new PlatformCollapsesMessage(), this);
        }
    }
}
