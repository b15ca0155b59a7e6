/*
 * Carries no data; on receipt GameController ends any running game and loads the HUB scene.
 */
using PrideTra.Messages;

namespace PrideTra.Games
{
    public sealed class BackToVillageMessage : IMessage
    {
    }
}
