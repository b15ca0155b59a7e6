/*
 * Owns one answer balloon. It spawns the balloon from a prefab and hangs it on an inner anchor
 * that drifts on Perlin noise. It turns that balloon's click into a correct or wrong answer
 * message. Its listeners are keyed to its own balloon as sender, so several anchors can run side
 * by side. MoveAndReAnchor carries the balloon to a rescue anchor and announces its arrival, and
 * when the balloon reports it has stopped floddering, the balloon and the anchor are both
 * destroyed.
 */
using UnityEngine;
using PrideTra.Audio;
using PrideTra.Messages;
using DG.Tweening;



namespace PrideTra.Games.KittenRescue
{
    [RequireComponent(typeof(PendulumSolver))]
    public sealed class BalloonAnchor : MonoBehaviour
    {
        [SerializeField] private Balloon _balloonPrefab;

        private Balloon _balloon;
        private PendulumSolver _pendulum;

        private Transform _innerAnchor;

        private float _uniqueOffset;



        private bool IsCorrect { get; set; }



        private void Awake()
        {
            // The instance ID gives each anchor its own Perlin sample row, so anchors drift
            // differently; an ID of -1200 gives an offset of -120.
            _uniqueOffset = GetInstanceID() * 0.1f;

            // The balloon's pendulum hangs from this child rather than from the anchor itself, so
            // Update can jiggle the hanging point without moving the anchor.
            _innerAnchor = new GameObject("innerAnchor").transform;
            _innerAnchor.SetParent(transform);
            _innerAnchor.localPosition = Vector3.zero;

            _pendulum = GetComponent<PendulumSolver>();
            // The anchor's own pendulum, which hangs from the balloon, stays off until
            // MoveAndReAnchor lets the anchor trail behind the balloon.
            _pendulum.enabled = false;

            // The balloon is created as a sibling, not a child, so it moves only through the
            // pendulum and tweens, not through this transform.
            _balloon = Instantiate(_balloonPrefab, transform.parent);
            _balloon.SetAnchor(_innerAnchor);

            _pendulum.SetAnchor(_balloon.transform);

            // Starts the balloon at a random point on a circle of radius 0.1 around the anchor, so
            // the pendulum begins with a small swing.
            float angle = Random.value * Mathf.PI * 2;
            Vector3 randomizedPos = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);
            randomizedPos *= 0.1f;
            _balloon.transform.position = transform.position + randomizedPos;

            MessageSystem.AddListener<BalloonClickedMessage>(OnBalloonClicked, _balloon);
            MessageSystem.AddListener<BalloonStoppedFlodderingMessage>(OnBalloonStoppedFloddering, _balloon);
        }




        private void Update()
        {
            // Perlin noise, roughly 0 to 1, becomes an angle on a circle of radius 0.05; the 0.2
            // time factor keeps the drift slow.
            float angle = Mathf.PerlinNoise(_uniqueOffset + Time.time * 0.2f, 0) * Mathf.PI * 2;
            Vector3 randomizedPos = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);
            randomizedPos *= 0.05f;
            _innerAnchor.localPosition = randomizedPos;
        }




        private void OnDestroy()
        {
            MessageSystem.RemoveListener<BalloonClickedMessage>(OnBalloonClicked, _balloon);
            MessageSystem.RemoveListener<BalloonStoppedFlodderingMessage>(OnBalloonStoppedFloddering, _balloon);
        }




        public void SetClickable(bool isClickable)
        {
            _balloon.SetClickable(isClickable);
        }




        public void SetAnswer(string answer, bool isCorrect)
        {
            _balloon.SetAnswer(answer);
            IsCorrect = isCorrect;
        }




        private void HideAnswer()
        {
            _balloon.HideAnswer();
        }




        #region Message Handlers
        private void OnBalloonClicked(BalloonClickedMessage message, object sender)
        {
            // IsCorrect comes from SetAnswer. A wrong balloon pops at once, while a correct one is
            // left in place for the rescue move.
            if(IsCorrect)
                MessageSystem.BroadCastToOthers(new CorrectAnswerGivenMessage(), this);
            else
            {
                MessageSystem.BroadCastToOthers(new WrongAnswerGivenMessage(), this);
                Pop();
            }
        }

        #endregion




        public void Pop()
        {
            _balloon.Pop();
        }




        public void Deflate()
        {
            _balloon.Deflate();
        }




        public void MoveAndReAnchor(Transform newAnchor)
        {
            var seq = DOTween.Sequence();

            _pendulum.enabled = true;
            // The target is one rope length above the new anchor and 0.1 further along -z, so the
            // balloon arrives hanging straight above it.
            var position = newAnchor.position + Vector3.up * _pendulum.Settings.RopeLength + Vector3.back * 0.1f;

            // The balloon flies for 2 s while the anchor trails on its pendulum. Then the pendulum
            // stops, the anchor slides onto the new anchor over 0.8 s, the balloon re-hangs there
            // and the arrival is broadcast.
            seq.Append(_balloon.MoveTowards(position, 2f));
            seq.AppendCallback(() => _pendulum.enabled = false);
            seq.Append(transform.DOMove(newAnchor.position, 0.8f));
            seq.AppendCallback(() =>
            {
                _balloon.SetAnchor(newAnchor);
                OnArrivedAtRescueTeam();
            });
        }




        private void OnArrivedAtRescueTeam()
        {
            MessageSystem.BroadCastToOthers(new BalloonArrivedAtRescueTeamMessage(), this);
        }




        private void OnBalloonStoppedFloddering(BalloonStoppedFlodderingMessage message, object sender)
        {
            // The balloon is a sibling rather than a child, so it must be destroyed separately
            // from this object.
            Destroy(_balloon.gameObject);
            Destroy(gameObject);
        }
    }
}
