/*
 * Rocks a sign post when it is clicked while its character is active. The handler broadcasts a
 * SignPostClickedMessage, tilts the post past its rest angle, bounces it slightly the other way
 * and settles it back, then tells the character to complete the exercise. Awake has to run before
 * any click because it derives all three target rotations from the starting rotation.
 */
using DG.Tweening;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.UI;

namespace PrideTra.Games.AirBalloon
{
    public class SignPost : MonoBehaviour
    {
        #region Private Fields
        [SerializeField] private Character _character;
        [SerializeField] private bool _isInverted;
        private readonly float _clickAngle = 11f;
        private readonly float _bounceAngle = 3.5f;
        private bool _isClickable = true;

        private Vector3 _baseRotation;
        private Vector3 _clickRotation;
        private Vector3 _bounceRotation;
        #endregion

        #region MonoBehaviours
        private void Awake()
        {
            _baseRotation = transform.rotation.eulerAngles;
            // Without inversion the offsets work out to +11 degrees on X for the click and -3.5
            // for the bounce; _isInverted swaps both signs.
            _clickRotation = _baseRotation - (_isInverted ? Vector3.right : Vector3.left) * _clickAngle;
            _bounceRotation = _baseRotation + (_isInverted ? Vector3.right : Vector3.left) * _bounceAngle;
        }
        #endregion

        #region Methods: public
        public void OnSignPostClickUIEvent()
        {
            if (_isClickable && _character.IsActiveCharacter)
            {
                // This blocks repeat clicks during the 0.25 s sequence, and the final callback
                // clears it again.
                _isClickable = false;

                MessageSystem.BroadCastToOthers(new SignPostClickedMessage(), this);
                var seq = DOTween.Sequence();
                seq.Append(transform.DORotate(_clickRotation, 0.1f));
                seq.Append(transform.DORotate(_bounceRotation, 0.1f));
                seq.Append(transform.DORotate(_baseRotation, 0.05f));
                seq.AppendCallback(() =>
                {
                    _character.CompleteExercise();
                    _isClickable = true;
                });
            }
        }
        #endregion
    }
}
