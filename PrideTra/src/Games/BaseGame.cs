using PrideTra.Loca;
using UnityEngine;

namespace PrideTra.Games
{
    /// <summary>
    /// Base class for a minigame. GameController finds one in the scene and drives InitGame,
    /// LoadContent, StartGame and EndGame in that order.
    /// </summary>
    public abstract class BaseGame : MonoBehaviour
    {
        public string LocalizedInstructions => TextLocalization.Get(InstructionsKey);
        /// <summary>
        /// This key is used both for the instruction text and for the instruction audio clip.
        /// </summary>
        public string InstructionsKey => $"{GameName}_instructions";
        public abstract GameNames GameName { get; }

        /// <summary>
        /// Initialises the game and its objects
        /// </summary>
        public abstract void InitGame();

        /// <summary>
        /// Loads all the audio and image files
        /// </summary>
        public abstract void LoadContent();

        /// <summary>
        /// Called by GameController to actually start the game
        /// </summary>
        public virtual void StartGame() { }  

        /// <summary>
        /// Called by GameController when the game is ended
        /// </summary>
        public abstract void EndGame();
    }
}
