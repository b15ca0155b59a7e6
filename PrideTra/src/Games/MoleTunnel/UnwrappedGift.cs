/*
 * A gift wrapping that, after ThrowAway, detaches from its parent and flies off with spin, gravity
 * and damped motion, then destroys itself after two seconds. The throw is announced with a
 * GiftThrownAwayMessage.
 */
using UnityEngine;
using PrideTra.Messages;



namespace PrideTra.Games.MoleTunnel
{
    public sealed class UnwrappedGift : MonoBehaviour
    {
        [SerializeField] private float _dampValue = 0.95f;
        [SerializeField] private float _moveBackSpeed = 1f;

        private float _throwStrength = 6f;
        private float _gravity = 12f;
        private float _rotationStrength = 200f;

        private bool _isThrownAway;
        private Vector3 _acceleration;
        private Vector3 _momentum;
        private float _lifeTime;



        private Vector3 _startPos;
        private Vector3 _throwDir;



        public void ThrowAway()
        {
            transform.SetParent(null);
            _isThrownAway = true;
            // The sign of a value between -0.5 and 0.5 randomly picks the spin direction.
            _rotationStrength *= Mathf.Sign(Random.value - 0.5f);

            // The angle falls between 45° and 135° but only sets the x part. The y part is the
            // sine of a random angle in 0 to π, which is never negative, so after normalizing the
            // throw points up or sideways.
            float angle = 45 * Mathf.Deg2Rad + 90 * Mathf.Deg2Rad * Random.value;

            _startPos = transform.position;
            _throwDir = new Vector3(Mathf.Cos(angle), Mathf.Sin(Random.value * Mathf.PI), 0).normalized;
            _acceleration = _throwDir;
            _acceleration *= _throwStrength;

            MessageSystem.BroadCastToOthers(new GiftThrownAwayMessage(), this);
        }




        private void Update()
        {
            if(_isThrownAway)
            {
                _lifeTime += Time.deltaTime;

                if(_lifeTime > 2)
                    Destroy(gameObject);


                transform.rotation = transform.rotation * Quaternion.Euler(0, 0, _rotationStrength * Time.deltaTime);
                // Gravity reduces the acceleration each frame and the momentum accumulates it;
                // there is also a steady drift along -z at _moveBackSpeed.
                _acceleration += Vector3.down * _gravity * Time.deltaTime;
                _momentum += _acceleration * Time.deltaTime;

                transform.position += _momentum + Vector3.back * (_moveBackSpeed * Time.deltaTime);
                // The factor depends on frame time: at 60 fps, 0.95 × 0.0167 ≈ 0.016, so nearly
                // all momentum is dropped each frame and the motion follows the current
                // acceleration.
                _momentum *= _dampValue * Time.deltaTime;
            }
        }




        #region Draw Gizmos
        private void OnDrawGizmos()
        {
            Gizmos.DrawLine(_startPos, _startPos + _throwDir * 2);
        }

        #endregion
    }
}
