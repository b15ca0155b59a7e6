/*
 * Carries the identifier of the DirectorSequence cutscene that ended, so listeners can tell
 * cutscenes apart.
 */
using PrideTra.Messages;

namespace PrideTra.Games
{
    public sealed class InGameCutsceneEndedMessage : IMessage
    {
        public string CutsceneIdentifier { get; private set; }

        public InGameCutsceneEndedMessage(string cutsceneIdentifier)
        {
            CutsceneIdentifier = cutsceneIdentifier;
        }
    }
}
