/*
 * Loads the race exercises from the "bicyclerace" bundle and hands them out one at a time.
 * ParseData keeps only the exercises whose theme range covers the current theme, builds each into
 * a BicycleRaceExercise with text or image answers, and shuffles the list. CreateExercise walks
 * that list, reshuffling the answers on each use and starting a new pass when the list runs out.
 * HasContentForTheme asks the same theme question of the raw loaded data.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using PrideTra.Helpers;
using RenlaLor.BicycleRace;

namespace PrideTra.Games.BicycleRace {
	public sealed class BicycleRaceProvider : ExerciseProvider<BicycleRaceData, BicycleRaceExercise>, IGameExerciseProvider {
		#region Interface IGameExerciseProvider
		bool IGameExerciseProvider.HasContentForTheme(int theme) {
			if(IsDataLoaded) {
				foreach(var exercise in Data.Exercises) {
					if(PerformThemeCheck(exercise, theme)) return true;
				}
			}
			return false;
		}
		#endregion

		private List<BicycleRaceExercise> _exercises;
		private int _currentExercise;

		private bool PerformThemeCheck(Exercise exercise, int theme) {
			// Both bounds are inclusive: StartTheme 2 and EndTheme 4 match themes 2, 3 and 4.
			return exercise.StartTheme <= theme && exercise.EndTheme >= theme;
		}

		protected override bool IsContentLoaded {
			// An empty list after filtering counts as not loaded, for example when no exercise
			// covers the current theme.
			get { return _exercises != null && _exercises.Count > 0; }
		}

		protected override string BundleName {
			get { return "bicyclerace"; }
		}

		protected override void ParseData(BicycleRaceData data, AssetBundle bundle) {
			_exercises = new List<BicycleRaceExercise>();
			foreach(var exercise in data.Exercises){
				//check if exercise applies to current theme:
				if(PerformThemeCheck(exercise, ElviTraSettings.Theme)) {
					var race = new BicycleRaceExercise(exercise.SubjectText);
					foreach(var answer in exercise.Answers) {
						if(string.IsNullOrEmpty(answer.Image)) {
							race.AddAnswer(answer.Value);
						} else {
							// Images are matched by file name without folder or extension, so an
							// answer image "pics/tree.png" is looked up as "tree".
							Texture2D image = _images.FindByName(Path.GetFileNameWithoutExtension(answer.Image));
							race.AddAnswer(image);
						}
					}
					_exercises.Add(race);
				}
			}
			_exercises = _exercises.OrderBy(rnd => Random.value).ToList();
		}

		protected override BicycleRaceExercise CreateExercise() {
			// Once every exercise has been handed out, the list is reordered and the cursor goes
			// back to 0.
			if(_currentExercise >= _exercises.Count) {
				_exercises = _exercises.RandomiseAllowNoRepitition();
				_currentExercise = 0;
			}
			var exercise = _exercises[_currentExercise];
			// Later passes return the same exercise object, and its answers get a new order each
			// time.
			exercise.ShuffleAnswers();
			_currentExercise++;
			return exercise;
		}
	}
}
