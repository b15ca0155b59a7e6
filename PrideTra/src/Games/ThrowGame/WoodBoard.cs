/*
 * Wraps an Animator-driven wooden board in the throw game. The board shows a support image texture
 * and plays twist and wobble triggers. It falls or rises through the "down" bool. It announces
 * clicks, wobbles and the end of a twist with messages to other listeners.
 */
using PrideTra.Audio;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra.Games.ThrowGame
{
    [RequireComponent(typeof(Animator))]
    public sealed class WoodBoard : MonoBehaviour, IPointerDownHandler
    {
        #region Unity Methods
        void Awake()
        {
            _animator = GetComponent<Animator>();
        }
        #endregion

        #region Public Methods
        public void SetSupportImage(Texture2D supportImage)
        {
            // Setting the texture through Renderer.material changes this renderer's own material
            // instance, so other boards sharing the material are not affected.
            _supportImageRenderer.material.mainTexture = supportImage;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            AudioSourcePool.PlayUserInteraction();
            MessageSystem.BroadCastToOthers(new WoodBoardClickedMessage(), this);
        }

        public void Twist()
        {
            _animator.SetTrigger("twist");
        }

        public void Wobble()
        {
            _animator.SetTrigger("wobble");
            // Wobble both plays the animation and broadcasts BoardWobbleMessage, whereas Twist
            // only sets its trigger.
            MessageSystem.BroadCastToOthers(new BoardWobbleMessage(), this);
        }

        public void Fall()
        {
            // Fall and Rise set the same bool, so the last call decides the board's state, whereas
            // Twist and Wobble fire one-shot triggers.
            _animator.SetBool("down", true);
        }

        public void Rise()
        {
            _animator.SetBool("down", false);
        }
        #endregion

        #region Protected Methods
        #endregion

        #region Private Methods
        public void OnRequestExerciseAnimEvent()
        {
            MessageSystem.BroadCastToOthers(new BoardTwistEndedMessage(), this);
        }
        #endregion

        #region Properties
        #endregion

        #region Fields
        [SerializeField]
        private Renderer _supportImageRenderer;

        private Animator _animator;
        #endregion
    }
}
