/*
 * Moves the backdrop between two serialized positions with DOTween. It starts raised. When an
 * exercise starts, it takes that exercise's background material and drops into view with a
 * bouncing ease. When all pictures are taken it rises again.
 */
using DG.Tweening;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.UI;

namespace PrideTra.Games.Theater
{
    public sealed class BackDrop : MonoBehaviour
    {
        #region UnityBaseMethods
        void Awake()
        {
            _image = this.SafeGetChildComponent<RawImage>(true);
            // Snapping to the raised position here means the first FallDown always starts from
            // above, whatever position the object was placed at in the scene.
            transform.position = _upPosition;
            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.AddListener<AllPicturesTakenMessage>(OnAllPicturesTaken);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.RemoveListener<AllPicturesTakenMessage>(OnAllPicturesTaken);
        }
        #endregion

        #region PrivateMethods
        private void OnExerciseStarted(ExerciseStartedMessage message, object sender)
        {
            // The material is swapped before the drop begins, so the new background is already
            // showing while it falls.
            _image.material = message.Exercise.Background;
            FallDown();
        }

        private void OnAllPicturesTaken(AllPicturesTakenMessage message, object sender)
        {
            MoveUp();
        }

        private void FallDown()
        {
            // Both moves take 1.5 seconds. The drop uses OutBounce, so it settles with a bounce at
            // _downPosition.
            transform.DOMove(_downPosition, 1.5f).SetEase(Ease.OutBounce);
        }

        private void MoveUp()
        {
            transform.DOMove(_upPosition, 1.5f).SetEase(Ease.OutExpo);
        }
        #endregion

        #region Fields
        [SerializeField]
        private Vector3 _upPosition = Vector3.zero;

        [SerializeField]
        private Vector3 _downPosition = Vector3.zero;

        private RawImage _image;
        #endregion
    }
}
