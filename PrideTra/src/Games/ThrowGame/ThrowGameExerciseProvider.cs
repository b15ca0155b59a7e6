/*
 * Loads throw game content from the "throwgame" asset bundle and builds questions from it.
 * ParseData pairs each bundle texture with the first support image whose file name matches and
 * whose theme range covers the current theme, then shuffles the result. CreateExercise walks that
 * list in order, reshuffling through RandomiseAllowNoRepitition each time it wraps. Each question
 * takes the current entry as the answer and three other distinct entries as wrong answers. It
 * shows either the entry's word or one of its letters, depending on ThrowGameController.Mode.
 */
using RenlaLor.ThrowGame;
using PrideTra.Helpers;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace PrideTra.Games.ThrowGame
{
    public sealed class ThrowGameExerciseProvider : ExerciseProvider<ThrowGameData, ThrowGameQuestion>, IGameExerciseProvider
    {
        #region Interface
        bool IGameExerciseProvider.HasContentForTheme(int theme)
        {
            // Data that is not loaded yet reports no content for any theme.
            if (IsDataLoaded)
            {
                foreach (SupportImage supportImage in Data.SupportImages)
                {
                    if(PerformThemeCheck(supportImage, theme))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region Public Methods
        #endregion

        #region Private Methods
        private bool PerformThemeCheck(SupportImage supportImage, int theme)
        {
            // Both bounds are inclusive: an image with StartTheme 2 and EndTheme 4 matches themes
            // 2, 3 and 4.
            return supportImage.StartTheme <= theme && supportImage.EndTheme >= theme;
        }
        #endregion

        #region Protected Methods
        protected override string BundleName { get { return "throwgame"; } }

        protected override bool IsContentLoaded
        {
            get { return _content.Count > 0; }
        }
        protected override void ParseData(ThrowGameData data, AssetBundle bundle)
        {
            var textures = bundle.LoadAllAssets<Texture2D>();

            foreach (Texture2D texture in textures)
            {
                foreach(SupportImage supportImage in data.SupportImages)
                {
                    // The match compares the texture name with the image path stripped of folder
                    // and extension, so a path ending in "cat.png" matches a texture named "cat".
                    if(Path.GetFileNameWithoutExtension(supportImage.Image) == texture.name && PerformThemeCheck(supportImage, ElviTraSettings.Theme))
                    {
                        ThrowGameSupportImage throwGameSupportImage = new ThrowGameSupportImage(supportImage.Letters, supportImage.Word, texture);
                        _content.Add(throwGameSupportImage);
                        // The break stops after the first matching support image, so each texture
                        // adds at most one entry.
                        break;
                    }
                }
            }

            // Ordering by a fresh random key for each element shuffles the list once after
            // loading.
            _content = _content.OrderBy((concept) => { return UnityEngine.Random.value; }).ToList();
        }
        protected override ThrowGameQuestion CreateExercise()
        {
            // When every entry has been used once, the list is reshuffled and the walk starts
            // again from the first entry.
            if (_currentIndex == _content.Count)
            {
                _content = _content.RandomiseAllowNoRepitition();
                _currentIndex = 0;
            }

            ThrowGameSupportImage correct = _content[_currentIndex];

            List<ThrowGameSupportImage> wrongSuppostImages = new List<ThrowGameSupportImage>();
            for (int i = 0; i < 3; i++)
            {
                int index;
                do
                {
                    // Random.Range on ints excludes its upper bound, giving 0 to Count-2. Indices
                    // at or above _currentIndex shift up by one. With 5 entries and _currentIndex
                    // 2, results 0 and 1 stay, while 2 becomes 3 and 3 becomes 4, so the correct
                    // entry is never picked.
                    index = UnityEngine.Random.Range(0, _content.Count - 1);
                    index += index < _currentIndex ? 0 : 1;
                } while (wrongSuppostImages.Contains(_content[index]));
                wrongSuppostImages.Add(_content[index]);
            }

            // The index advances only after the wrong answers are drawn, because those draws
            // exclude the entry at the current index.
            _currentIndex += 1;

            ThrowGameQuestion throwGameExercise = new ThrowGameQuestion{ CorrectAnswer = correct.Texture, WrongAnswers = new Texture2D[] { wrongSuppostImages[0].Texture, wrongSuppostImages[1].Texture, wrongSuppostImages[2].Texture } };

            if (ThrowGameController.Mode == ThrowGameMode.Word)
            {
                throwGameExercise.Question = correct.Word;
            }
            else if (ThrowGameController.Mode == ThrowGameMode.Letters)
            {
                // The upper bound is exclusive here, so any letter from the first to the last can
                // be chosen.
                int letterIndex = UnityEngine.Random.Range(0, correct.Letters.Count);
                throwGameExercise.Question = correct.Letters[letterIndex].Value;
            }
            else
            {
                // In any other mode the error is logged and the question is still returned, with
                // Question left unset.
                Debug.LogErrorFormat("Game was set to an unsupported mode {0}", ThrowGameController.Mode.ToString());
            }

            return throwGameExercise;
        }

        #endregion

        #region Private Methods
        #endregion

        #region Properties
        #endregion

        #region Fields
        private int _currentIndex;
        private List<ThrowGameSupportImage> _content = new List<ThrowGameSupportImage>();
        #endregion
    }
}
