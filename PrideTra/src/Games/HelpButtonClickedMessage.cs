/*
 * Empty message; on receipt GameController queues the instructions box again.
 */
using PrideTra.Messages;

namespace PrideTra.Games
{
    public sealed class HelpButtonClickedMessage : IMessage {}
}
