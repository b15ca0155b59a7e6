/*
 * Empty signal from CharacterManager that the last character finished its transition.
 */
using PrideTra.Messages;

namespace PrideTra.Games.AirBalloon
{
    public sealed class NoMoreCharactersToActivateMessage : IMessage { }
}
