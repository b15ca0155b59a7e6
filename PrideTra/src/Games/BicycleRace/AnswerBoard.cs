/*
 * Shows the current answer above a rider, as either text or an image, and keeps it horizontally in
 * line with the rider on screen. SetAnswer picks which child is visible and spins the board once
 * when the shown content actually changes. UpdatePosition moves the board along x only. When a
 * FinalArchPassedMessage arrives, the board is cleared and shrinks to nothing while spinning.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PrideTra.Audio;
using PrideTra.Messages;
using PrideTra.Helpers;

namespace PrideTra.Games.BicycleRace
{
    public class AnswerBoard : MonoBehaviour
    {
        /// <summary>
        /// At most one child is visible, and None hides both the text child and the image child.
        /// </summary>
        private enum Mode
        {
            None,
            Text,
            Image
        }

        private Text _text;
        private RawImage _image;

        private void Awake()
        {
            _text = this.SafeGetChildComponent<Text>(true);
            _image = this.SafeGetChildComponent<RawImage>(true);
            MessageSystem.AddListener<FinalArchPassedMessage>(OnFinalArchPassed);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<FinalArchPassedMessage>(OnFinalArchPassed);
        }

        public void SetAnswer(BicycleRaceAnswer answer)
        {
            // The spin plays only when the new content differs from what is already shown, so
            // setting the same answer twice spins the board once.
            bool rotate = false;
            if(answer == null)
            {
                SetMode(Mode.None);
            }
            else
            {
                if(answer.HasImage)
                {
                    SetMode(Mode.Image);
                    if(_image.texture != answer.Image)
                    {
                        rotate = true;
                        _image.texture = answer.Image;
                    }
                }
                else
				{
                    SetMode(Mode.Text);
                    if(_text.text != answer.Text)
                    {
                        rotate = true;
                        _text.text = answer.Text;
                    }
                }
            }

            if(rotate)
            {
                // Adds a full 360 degree turn about local z over 0.3 seconds on top of the current
                // rotation, so the board ends facing as before.
                transform.DOLocalRotate(Vector3.forward * 360f, 0.3f, RotateMode.LocalAxisAdd).SetRelative();
            }
        }

        private void SetMode(Mode mode)
        {
            _text.gameObject.SetActive(mode == Mode.Text);
            _image.gameObject.SetActive(mode == Mode.Image);
        }

        public void UpdatePosition(Rider riderToFollow)
        {
            Camera cam = Camera.main;
            // Casts a ray from the camera through the rider's screen position and meets it with a
            // plane facing along z at the board's position. The board's y and z are then restored,
            // so only x follows the rider.
            Vector3 viewpoint = cam.WorldToViewportPoint(riderToFollow.transform.position);
            Ray ray = cam.ViewportPointToRay(viewpoint);
            var worldplane = new Plane( -Vector3.forward, transform.position);
            worldplane.Raycast(ray, out float distance);
            Vector3 planepoint = ray.origin + ray.direction * distance;
            planepoint.y = transform.position.y;
            planepoint.z = transform.position.z;
            transform.position = planepoint;
        }

        private void OnFinalArchPassed(FinalArchPassedMessage message, object sender)
        {
            SetAnswer(null);
            // A scale to zero over 0.5 seconds runs together with a full turn over 0.6 seconds,
            // and nothing here scales the board back up.
            Sequence sequence = DOTween.Sequence();
            sequence.Append(transform.DOScale(0f, 0.5f));
            sequence.Join(transform.DOLocalRotate(Vector3.forward * 360f, 0.6f, RotateMode.LocalAxisAdd).SetRelative());
        }
    }
}
