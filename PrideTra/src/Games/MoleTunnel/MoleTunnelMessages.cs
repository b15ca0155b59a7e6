/*
 * Message types passed through MessageSystem between the mole, gifts, controller and other game
 * objects. Most are empty signals whose type alone carries the meaning. Five carry a value: the
 * exercise that starts, the ground's translation, the finished exercise's index, whether the
 * unwrapped gift was correct and whether the feedback was positive.
 */
using PrideTra.Messages;

namespace PrideTra.Games.MoleTunnel
{
    public sealed class ExerciseStartedMessage : IMessage
    {
        /// <summary>
        /// Already culled to four answers by the provider when the controller sends it.
        /// </summary>
        public MoleTunnelExercise Exercise { get; private set; }
        public ExerciseStartedMessage(MoleTunnelExercise exercise)
        {
            Exercise = exercise;
        }
    }

     public sealed class GroundChunkEnteredMessage : IMessage
    {}

    public sealed class GroundChunkExitedMessage : IMessage
    {}

    public sealed class DiggingCompletedMessage : IMessage
    {}

    public sealed class MoleHeapSpawnedMessage : IMessage
    {}

    public sealed class GroundMovedMessage : IMessage
    {
        /// <summary>
        /// The only settable property here; MoleHeapSpawner subtracts it from the heap's world x.
        /// </summary>
        public float Translation { get; set; }

        public GroundMovedMessage(float translation)
        {
            Translation = translation;
        }
    }

    public sealed class ExerciseCompletedMessage : IMessage
    {
        /// <summary>
        /// 0-based, and the controller sends it before incrementing, so the last of five exercises
        /// is 4.
        /// </summary>
        public int ExerciseNumber { get; private set; }

        public ExerciseCompletedMessage(int exerciseNumber)
        {
            ExerciseNumber = exerciseNumber;
        }
    }

    public sealed class AllExercisesCompletedMessage : IMessage
    {}

    /// <summary>
    /// Carries no data; receivers take the clicked Gift from the sender argument.
    /// </summary>
    public sealed class PresentClickedMessage : IMessage
    {}

    public sealed class GiftHasOpenedMessage : IMessage
    {}

    public sealed class GiftUnwrappedMessage : IMessage
    {
        public bool IsCorrectGift { get; private set; }

        public GiftUnwrappedMessage(bool isCorrectGift)
        {
            IsCorrectGift = isCorrectGift;
        }
    }

    public sealed class GiftThrownAwayMessage : IMessage
    {}

    public sealed class NegativeFeedbackStartedMessage : IMessage
    {}

    public sealed class PositiveFeedbackStartedMessage : IMessage
    {}

    public sealed class MoleSurfacedMessage : IMessage
    {}

    public sealed class MoleHitGroundMessage : IMessage
    {}

    public sealed class MoleLandedMessage : IMessage
    {}

    public sealed class GirlFriendGaveFeedbackMessage : IMessage
    {
        public bool WasPositiveFeedback { get; private set; }

        public GirlFriendGaveFeedbackMessage(bool wasPositiveFeedback)
        {
            WasPositiveFeedback = wasPositiveFeedback;
        }
    }

    public sealed class MoleJumpMessage : IMessage
    {}
}
