/*
 * A theater board that ends the session. It is force-hidden as soon as it wakes and appears only
 * when the end sequence has ended. A click broadcasts EndButtonClickedMessage to others and hides
 * the button again.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Theater
{
    public sealed class EndButton : TheaterBoard
    {
        #region Unity Methods
        protected override void Awake()
        {
            // base.Awake runs before Hide(true), so whatever setup TheaterBoard does there is in
            // place before the button is hidden.
            base.Awake();
            MessageSystem.AddListener<EndSequenceEndedMessage>(OnShowAction);
            Hide(true);
        }
        void OnDestroy()
        {
            MessageSystem.RemoveListener<EndSequenceEndedMessage>(OnShowAction);
        }
        #endregion

        #region Protected Methods
        protected override void OnClick()
        {
            MessageSystem.BroadCastToOthers(new EndButtonClickedMessage(), this);
            // This Hide call is not forced, unlike the one in Awake.
            Hide();
        }
        #endregion

        #region Private Methods
        private void OnShowAction(IMessage message, object sender)
        {
            Show();
        }
        #endregion
        #region Properties
        #endregion

        #region Fields
        #endregion
    }
}
