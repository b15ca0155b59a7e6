/*
 * Holds one throw game question: the text to show, the texture of the correct answer and the
 * textures of the wrong answers.
 */
using UnityEngine;
using RenlaLor.ThrowGame;

namespace PrideTra.Games.ThrowGame
{
    public sealed class ThrowGameQuestion
    {
        #region Public Methods
        #endregion

        #region Protected Methods
        #endregion

        #region Private Methods
        #endregion
        #region Properties
        public string Question { get; set; }
        public Texture2D CorrectAnswer { get; set; }
        public Texture2D[] WrongAnswers { get; set; }
        #endregion

        #region Fields
        #endregion

        #region DebugCode
        public string GetDebugString()
        {
            // It reads WrongAnswers[0] to [2], so it expects three wrong answers and every texture
            // set.
            return string.Format("w:{0} c:{1} wr:{2},{3},{4}", Question, CorrectAnswer.name, WrongAnswers[0].name, WrongAnswers[1].name, WrongAnswers[2].name);
        }
        #endregion
    }
}
