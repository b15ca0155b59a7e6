/*
 * Payload-free message Stairs broadcasts when the jumped-on transform is one of its steps or its
 * top.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    public sealed class BearLandedOnStairsMessage : IMessage
    {

    }
}
