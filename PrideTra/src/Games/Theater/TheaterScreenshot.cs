/*
 * Keeps the camera rendering into a display texture and, on each StartPhotographSequenceMessage,
 * renders one extra frame into the photo texture for that act.
 */
using UnityEngine;
using PrideTra;
using PrideTra.Messages;

namespace PrideTra.Games.Theater
{
    [RequireComponent(typeof(Camera))]
    public sealed class TheaterScreenshot : MonoBehaviour
    {
        [SerializeField] private RenderTexture[] photoTextures = null;
        [SerializeField] private RenderTexture cameraDisplayTexture = null;

        private Camera _camera;

        private void Awake()
        {
            _camera = GetComponent<Camera>();
            _camera.targetTexture = cameraDisplayTexture;

            MessageSystem.AddListener<StartPhotographSequenceMessage>(OnPhotoSequence);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<StartPhotographSequenceMessage>(OnPhotoSequence);
        }

        private void OnPhotoSequence(StartPhotographSequenceMessage message, object sender)
        {
            TakeScreenshot(message.Act);
        }

        private void TakeScreenshot(int photoIndex)
        {
            // The act is clamped to the array, so with three textures act 5 lands in slot 2 and
            // act -1 in slot 0.
            photoIndex = Mathf.Clamp(photoIndex, 0, photoTextures.Length - 1);
            _camera.targetTexture = photoTextures[photoIndex];
            _camera.Render();
            // Restoring the target keeps the live display updating after the single Render call.
            _camera.targetTexture = cameraDisplayTexture;
        }


    }
}
