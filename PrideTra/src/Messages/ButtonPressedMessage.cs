/*
 * Payload-free, unsealed message whose only information is its type and sender.
 */
namespace PrideTra.Messages
{

    public class ButtonPressedMessage : IMessage
    {
        public ButtonPressedMessage()
        {
        }
    }
}
