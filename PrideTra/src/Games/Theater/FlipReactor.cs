/*
 * Mirrors an object's local X and Z about the parent's origin each time React is called, tweening
 * over 0.25 seconds, while ResetPosition snaps it back to the position recorded in Awake.
 */
using DG.Tweening;
using PrideTra.Helpers;
using UnityEngine;

namespace PrideTra.Games.Theater
{
    public sealed class FlipReactor : MonoBehaviour
    {
        #region Unity Methods
        void Awake()
        {
            // Every flip is computed from this stored position, so calling React repeatedly only
            // alternates between two positions and never drifts.
            _basePosition = transform.localPosition;
        }
        #endregion

        #region Public Methods
        public void React()
        {
            // The sign alternates 1, -1, 1. A base of (2, 0, 3) moves to X -2, Z -3 on the first
            // call and back to X 2, Z 3 on the second; Y is never touched.
            _currentDirection *= -1;
            transform.DOLocalMoveZ(_basePosition.z * _currentDirection, 0.25f).SetEase(Ease.InOutSine);
            transform.DOLocalMoveX(_basePosition.x * _currentDirection, 0.25f).SetEase(Ease.InOutSine);
        }

        public void ResetPosition()
        {
            // The direction is reset together with the position, so the next React flips away from
            // the base position again.
            _currentDirection = 1;
            transform.localPosition = _basePosition;
        }
        #endregion

        #region Fields
        int _currentDirection = 1;
        Vector3 _basePosition;
        #endregion
    }
}
