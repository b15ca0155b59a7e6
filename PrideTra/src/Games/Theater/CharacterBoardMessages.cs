/*
 * Message types for the character board: the drag start, drag end and swap messages carry no data,
 * and the click message carries the clicked character's data.
 */
namespace PrideTra.Games.Theater
{
    public sealed class DragStartedMessage : Messages.IMessage { }
    public sealed class DragEndedMessage : Messages.IMessage { }
    public sealed class CharacterSwappedMessage : Messages.IMessage { }
    public sealed class CharacterBoardClickedMessage : Messages.IMessage
    {
        public CharacterData Character { get; }
        public CharacterBoardClickedMessage(CharacterData character)
        {
            this.Character = character;
        }
    }
}
