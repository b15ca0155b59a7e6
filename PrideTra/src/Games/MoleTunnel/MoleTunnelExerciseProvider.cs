/*
 * Loads this game's exercises and hands them out one at a time. ParseData keeps only exercises
 * whose theme range covers the current theme, resolves their images and audio by name, and fills a
 * shuffled playlist. CreateExercise then takes the next one and cuts it down to four answers.
 * HasContentForTheme reads the raw data, so it can answer for any theme, but it returns false
 * until the data is loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideTra.Helpers;
using RenlaLor.MoleTunnel;

namespace PrideTra.Games.MoleTunnel
{
    public sealed class MoleTunnelExerciseProvider : ExerciseProvider<MoleTunnelData, MoleTunnelExercise>, IGameExerciseProvider
    {
        /// <summary>
        /// Number of answers shown per exercise: one right and up to three wrong.
        /// </summary>
        private static readonly int nbAnswers = 4;
        
        private Playlist<MoleTunnelExercise> _exercises;

        bool IGameExerciseProvider.HasContentForTheme(int theme)
        {
            if(IsDataLoaded)
            {
                foreach(var exercise in Data.Exercises)
                {
                    if(PerformThemeCheck(exercise, theme)){
                        return true;
                    }
                }
            }
            return false;
        }

        private bool PerformThemeCheck(Exercise exercise, int theme)
        {
            // Both ends are inclusive: with StartTheme 2 and EndTheme 5, themes 2 to 5 pass and 6
            // does not.
            return exercise.StartTheme <= theme && exercise.EndTheme >= theme;
        }

        protected override bool IsContentLoaded
        {
            get
            {
                // True once ParseData has built the playlist.
                return _exercises != null;
            }
        }

        protected override string BundleName
        {
            get { return "moletunnel"; }
        }

        protected override MoleTunnelExercise CreateExercise()
        {
            // Each call culls again, so an exercise that comes round twice can show a different
            // answer set.
            return _exercises.Next().CullForGame(nbAnswers);
        }

        /// <summary>
        /// Only exercises that match ElviTraSettings.Theme at load time are kept; a later theme
        /// change needs a reload. The right answer is always added first, then the wrong ones.
        /// </summary>
        protected override void ParseData(MoleTunnelData data, AssetBundle bundle)
        {
            var tmpExercises = new List<MoleTunnelExercise>();

            foreach(var exerciseData in data.Exercises)
            {
                if(PerformThemeCheck(exerciseData, ElviTraSettings.Theme))
                {
                    var exercise = CreateMoleTunnelExercise(exerciseData);
                    var rightAnswer = CreateMoleTunnelAnswer(exerciseData.RightAnswer, true);

                    // The order here does not matter for display, since CullForGame reshuffles the
                    // answers.
                    exercise.AddAnswer(rightAnswer);

                    foreach(var answerData in exerciseData.WrongAnswers)
                    {
                        var answer = CreateMoleTunnelAnswer(answerData, false);
                        exercise.AddAnswer(answer);
                    }

                    tmpExercises.Add(exercise);
                }
            }

            _exercises = new Playlist<MoleTunnelExercise>(tmpExercises);
            _exercises.ShuffleOnLoop = true;
            _exercises.Shuffle();
        }

        private MoleTunnelExercise CreateMoleTunnelExercise(Exercise exerciseData)
        {
            MoleTunnelExercise exercise;

            // A null name means no clip; otherwise the clip is looked up by name in _audioClips.
            AudioClip questionAudio = exerciseData.QuestionAudio != null ? _audioClips.FindByName(exerciseData.QuestionAudio) : null;
            AudioClip wordAudio = exerciseData.SubjectAudio != null ? _audioClips.FindByName(exerciseData.SubjectAudio) : null;

            // An image name takes precedence; SubjectText is used only when no image name is set.
            if(string.IsNullOrEmpty(exerciseData.SubjectImage))
            {
                exercise = new MoleTunnelExercise(exerciseData.Question, exerciseData.SubjectText, questionAudio, wordAudio);    
            }
            else
            {
                var subjectImage = _images.FindByName(exerciseData.SubjectImage);
                exercise = new MoleTunnelExercise(exerciseData.Question, subjectImage, questionAudio, wordAudio);
            }

            return exercise;
        }

        private MoleTunnelAnswer CreateMoleTunnelAnswer(Answer answerData, bool isCorrect)
        {
            MoleTunnelAnswer answer;
            if(string.IsNullOrEmpty(answerData.Image))
            {
                // Text answers are lower-cased using the current culture's rules; for image
                // answers, Value is not read.
                answer = new MoleTunnelAnswer(answerData.Value.ToLower(), isCorrect);
            }
            else
            {
                answer = new MoleTunnelAnswer(_images.FindByName(answerData.Image), isCorrect);
            }

            return answer;
        }
    }
}
