/*
 * Turns the loaded theater data and its asset bundle into one exercise for the current theme.
 * ParseData loads every texture, material and GameObject from the bundle, builds an exercise for
 * each data entry whose theme matches the settings, picks one at random and stores it, which also
 * marks the content as loaded. CreateExercise then hands out that stored exercise.
 */
using System.Collections.Generic;
using System.Linq;
using PrideTra.Helpers;
using RenlaLor.Theater;
using UnityEngine;

namespace PrideTra.Games.Theater
{
    public sealed class TheaterExerciseProvider : ExerciseProvider<TheaterData, TheaterExercise>, IGameExerciseProvider
    {
        private TheaterExercise _exercise;
        
        bool IGameExerciseProvider.HasContentForTheme(int theme)
        {
            // Returns false while data is not loaded, otherwise true as soon as one exercise
            // matches the theme.
            if (IsDataLoaded)
            {
                foreach (Exercise exercise in Data.Exercises)
                {
                    if (this.PerformThemeCheck(exercise, theme))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool PerformThemeCheck(Exercise exercise, int theme)
        {
            return exercise.Theme == theme;
        }
        
        protected override bool IsContentLoaded { get { return _exercise != null; } } 
        protected override string BundleName { get { return "theater"; } }

        protected override void ParseData(TheaterData data, AssetBundle bundle)
        {
            Texture2D[] textures = bundle.LoadAllAssets<Texture2D>();
            Material[] materials = bundle.LoadAllAssets<Material>();
            GameObject[] characters = bundle.LoadAllAssets<GameObject>();
            
            List<TheaterExercise> exercises = new List<TheaterExercise>();
            foreach (Exercise exercise in data.Exercises)
            {
                if (this.PerformThemeCheck(exercise, ElviTraSettings.Theme))
                {
                    TheaterExercise newExercise = new TheaterExercise(materials.FindByName(exercise.Background));
                    foreach (Character character in exercise.Characters)
                    {
                        CharacterData characterData = new CharacterData(character.Name, textures.FindByName(character.Portrait));
                        for (int i = 0; i < character.Poses.Count; i++)
                        {
                            var pose = character.Poses[i];
                            // The pose name is the lookup key for both its prefab and its image.
                            PoseData poseData = new PoseData(pose.Name, characters.FindByName(pose.Name), textures.FindByName(pose.Name));
                            characterData.AddPose(poseData);
                        }
                        newExercise.AddCharacter(characterData);
                    }
                    exercises.Add(newExercise);
                }
            }

            // Sorting by random keys shuffles the list; if no exercise matched the theme, index 0
            // is out of range.
            exercises = exercises.OrderBy(rnd => Random.value).ToList();
            _exercise = exercises[0]; // Take a random exercise
        }

        protected override TheaterExercise CreateExercise()
        {
            // The same instance comes back on every call, so poses shuffled or selected into its
            // characters carry over.
            return _exercise;
        }
    }
}
