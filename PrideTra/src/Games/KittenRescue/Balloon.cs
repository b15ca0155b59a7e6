/*
 * Shows one clickable answer balloon hanging on a pendulum rope. The owning anchor sets its
 * answer, its anchor transform and whether it can be clicked. The answer text appears only when
 * the inflate animation raises its event, and a click is reported by broadcasting a
 * BalloonClickedMessage. Pop and Deflate both block further clicks, hide the text and fire an
 * animator trigger, and an animation event later destroys the object. Update redraws the rope each
 * frame from the balloon back to the pendulum anchor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PrideTra.Helpers;
using PrideTra.Audio;
using PrideTra.Messages;
using DG.Tweening;
using Shapes;



namespace PrideTra.Games.KittenRescue
{
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(PendulumSolver))]
    public sealed class Balloon : MonoBehaviour, IPointerDownHandler
    {
        /// <summary>
        /// Update rewrites points 0 to 4 of this polyline each frame, and Deflate hides it.
        /// </summary>
        [SerializeField] private Polyline _rope;

        private string _answer;
        private Text _text;
        private Animator _animator;
        private PendulumSolver _pendulum;
        private FlodderBehaviour _flodder;

        private bool _isClickable;



        private void Awake()
        {
            _text = this.SafeGetChildComponent<Text>(true);
            _animator = GetComponent<Animator>();
            _pendulum = GetComponent<PendulumSolver>();
            _flodder = GetComponent<FlodderBehaviour>();

            // Registered with no sender argument, and the handler ignores the sender, so a correct
            // answer from any anchor hides this balloon's text.
            MessageSystem.AddListener<CorrectAnswerGivenMessage>(OnCorrectAnswerGiven);
        }




        private void OnDestroy()
        {
            MessageSystem.RemoveListener<CorrectAnswerGivenMessage>(OnCorrectAnswerGiven);
        }




        public void SetClickable(bool isClickable)
        {
            _isClickable = isClickable;
        }




        public void SetAnchor(Transform newAnchor)
        {
            _pendulum.SetAnchor(newAnchor);
        }




        public void SetAnswer(string answer)
        {
            _answer = answer;
            // The text stays empty until the inflate animation event copies _answer in, so no
            // answer shows while the balloon is still growing.
            _text.text = string.Empty;
        }




        #region Animation Events
        /// <summary>
        /// Animation event raised when the inflate clip finishes; it reveals the answer stored by
        /// SetAnswer.
        /// </summary>
        public void OnBalloonInflateCompleteAnimEvent()
        {
            _text.text = _answer;
        }

        #endregion




        public void HideAnswer()
        {
            _text.gameObject.SetActive(false);
        }




        #region Event Handlers
        public void OnPointerDown(PointerEventData eventData)
        {
            if(_isClickable)
            {
                AudioSourcePool.PlayUserInteraction();

                // Cleared before broadcasting so a second pointer-down cannot send another click;
                // the anchor listening for this balloon as sender decides whether it was right or
                // wrong.
                _isClickable = false;
                MessageSystem.BroadCastToOthers(new BalloonClickedMessage(), this);
            }
        }
        #endregion




        public Tweener MoveTowards(Vector3 position, float duration)
        {
            // The pendulum is switched off while the tween runs so the solver does not fight
            // DOMove, and OnComplete switches it back on at the destination.
            _pendulum.enabled = false;
            return transform.DOMove(position, duration).SetEase(Ease.OutQuad).OnComplete(() => _pendulum.enabled = true);
        }




        public void Pop()
        {
            _isClickable = false;
            HideAnswer();

            _animator.SetTrigger("explode");
        }




        public void Deflate()
        {
            _isClickable = false;
            HideAnswer();

            _animator.SetTrigger("deflate");
            // The balloon drifts away unanchored after deflating, so the pendulum and rope are
            // switched off and FlodderBehaviour takes over the motion.
            _pendulum.enabled = false;
            _rope.gameObject.SetActive(false);
            _flodder.StartFloddering();
        }




        private void OnCorrectAnswerGiven(CorrectAnswerGivenMessage message, object sender)
        {
            HideAnswer();
        }




        #region Animation Events
        /// <summary>
        /// Animation event at the end of the pop or deflate clip that removes the balloon.
        /// </summary>
        public void OnBalloonDestroyedAnimEvent()
        {
            Destroy(gameObject);
        }
        #endregion




        #region Pendulum Visualization
        private void Update()
        {
            // Splits the balloon-to-anchor offset into equal steps, with point 0 at the balloon.
            // With five points the divisor is 4, so point 4 lands on the anchor, provided the
            // polyline has no rotation or scale.
            var ropeStep = (transform.position - _pendulum.Anchor.position) / (_rope.points.Count-1);
            _rope.SetPointPosition(0, Vector3.zero);
            _rope.SetPointPosition(1, -ropeStep * 1);
            _rope.SetPointPosition(2, -ropeStep * 2);
            _rope.SetPointPosition(3, -ropeStep * 3);
            _rope.SetPointPosition(4, -ropeStep * 4);
        }

        #endregion
    }
}
