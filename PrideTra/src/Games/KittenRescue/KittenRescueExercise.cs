/*
 * Read-only data holders for one exercise: a question with text, image and audio, plus one correct
 * and one wrong category, each with text and audio. The provider builds them from bundle data, and
 * the controller sends an exercise inside ExerciseStartedMessage. Setters are private, so values
 * are fixed by the constructors.
 */
using UnityEngine;

namespace PrideTra.Games.KittenRescue
{
    public sealed class KittenRescueExercise
    {
        #region Properties


        public KittenRescueQuestion Question { get; private set; }

        public KittenRescueCategory CorrectAnswer { get; private set; }

        public KittenRescueCategory WrongAnswer { get; private set; }

        #endregion

        #region Constructor

        public KittenRescueExercise(KittenRescueQuestion question, KittenRescueCategory correctAnswer, KittenRescueCategory wrongAnswer)
        {
            Question = question;
            CorrectAnswer = correctAnswer;
            WrongAnswer = wrongAnswer;
        }

        #endregion
    }

    public sealed class KittenRescueCategory
    {
        #region Properties

        public string Value { get; private set; }

        public AudioClip Audio { get; private set; }

        #endregion

        #region Constructor

        public KittenRescueCategory(string value, AudioClip audioClip)
        {
            Value = value;
            Audio = audioClip;
        }

        #endregion
    }

    public sealed class KittenRescueQuestion
    {
        #region Properties

        public string Value { get; private set; }

        /// <summary>
        /// The provider looks this image up by the question's text, so the texture's name must
        /// match that text.
        /// </summary>
        public Texture2D Image { get; private set; }

        public AudioClip Audio { get; private set; }

        #endregion

        #region Constructor

        public KittenRescueQuestion(string value, Texture2D image, AudioClip audioClip)
        {
            Value = value;
            Image = image;
            Audio = audioClip;
        }

        #endregion
    }
}
