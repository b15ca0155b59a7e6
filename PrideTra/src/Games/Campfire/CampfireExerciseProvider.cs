/*
 * Turns the loaded Campfire data into three-answer exercises. ParseData keeps only exercises whose
 * theme range covers the current theme and that have at least three answers in all, then shuffles
 * them. CreateExercise walks that list and reshuffles when it runs out. It builds each exercise
 * from a random number of correct answers, topped up with wrong ones to reach three, and looks up
 * audio and images by name. HasContentForTheme checks the raw data rather than the filtered list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using PrideTra.Helpers;
using UnityEngine;
using RenlaLor.Campfire;

namespace PrideTra.Games.Campfire
{
	public sealed class CampfireExerciseProvider : ExerciseProvider<CampfireData, CampfireExercise>, IGameExerciseProvider
	{
		/// <summary>
		/// The filtered data exercises, consumed in order by _nextExercise.
		/// </summary>
		private List<Exercise> _exercises = new List<Exercise> ();

		/// <summary>
		/// Every built exercise gets exactly this many answers.
		/// </summary>
		private const int nbCharacters = 3;

		private int _nextExercise;

		bool IGameExerciseProvider.HasContentForTheme (int theme)
		{
			// Returns false until the data is loaded.
			if(IsDataLoaded)
			{
				foreach (Exercise data in Data.Exercises)
				{						
					if (PerformThemeCheck (data, theme))
					{
						return true;
					}
				}
			}

			return false;
		}

		public void CheckAudioClips ()
		{
			foreach (Exercise data in _exercises)
			{
				_audioClips.FindByName (data.Audio);
			}
		}

		bool PerformThemeCheck (Exercise exercise, int theme)
		{
			// The range is inclusive at both ends: 2..4 accepts themes 2, 3 and 4.
			return exercise.StartTheme <= theme && exercise.EndTheme >= theme;
		}

		protected override bool IsContentLoaded {
			get {
				// Content counts as loaded only if at least one exercise passed ParseData's
				// filters.
				return _exercises.Count > 0;
			}
		}

		protected override string BundleName {
			get {
				return "campfire";
			}
		}

		protected override void ParseData (CampfireData data, AssetBundle bundle)
		{
			foreach (Exercise exercise in data.Exercises)
			{
				// An exercise with fewer than three answers in all cannot fill the boards, so it is
				// left out.
				if (PerformThemeCheck (exercise, ElviTraSettings.Theme) && exercise.CorrectAnswers.Count + (exercise.WrongAnswers?.Count ?? 0) >= nbCharacters)
				{
					_exercises.Add (exercise);
				}
			}

			// Sets the starting order; CreateExercise reorders once the list is used up.
			_exercises = _exercises.OrderBy (exercise => UnityEngine.Random.value).ToList();
		}

		protected override CampfireExercise CreateExercise ()
		{
			// Requires a non-empty list. When every entry has been used, the list goes through
			// RandomiseAllowNoRepitition and the index restarts at 0.
			if(_nextExercise == _exercises.Count)
			{
				_exercises = _exercises.RandomiseAllowNoRepitition ();
				_nextExercise = 0;
			}
			Exercise exercise = _exercises [_nextExercise];
			_nextExercise++;

			AudioClip audio = _audioClips.FindByName (exercise.Audio);
			CampfireExercise result = new CampfireExercise (exercise.Word, audio);

			int availableWrongCount = 0;
			if(exercise.WrongAnswers != null)
			{
				availableWrongCount = exercise.WrongAnswers.Count;
			}
			// Sets the fewest correct answers that still fill three slots: with 1 wrong answer
			// available, 3 - 1 = 2; it never goes below 1.
			int minCorrect = Mathf.Max(nbCharacters - availableWrongCount, 1);

			int maxCorrect = 0;
			int ctr = 0;
			// Range's int upper bound is exclusive, so each draw is 1..3. A 3 is redrawn up to
			// twice, so a draw of 3 survives only 1 time in 27.
			do
			{
				maxCorrect = UnityEngine.Random.Range(1, nbCharacters+1);
				ctr++;
			}while(maxCorrect == nbCharacters && ctr < 3);

			// Raises the draw to the minimum: a draw of 1 with minCorrect 2 becomes 2, and with no
			// wrong answers it becomes 3.
			maxCorrect = Mathf.Max (maxCorrect, minCorrect);

			// The query is lazy, so each enumeration reshuffles, but its count is always
			// min(maxCorrect, available correct answers).
			IEnumerable<Answer> correctAnswers = exercise.CorrectAnswers.OrderBy (answer => UnityEngine.Random.value).Take (maxCorrect);

			foreach (Answer correct in correctAnswers)
			{
				// Names are matched without the extension, so an entry "x.png" looks up "x".
				Texture2D image = _images.FindByName (Path.GetFileNameWithoutExtension(correct.Image));
				result.AddAnswer (image, true);
			}

			// For example, 2 correct answers taken leaves 3 - 2 = 1 wrong answer to add.
			int wrongAnswerCount = nbCharacters - correctAnswers.Count ();
			IEnumerable<Answer> wrongAnswers = (exercise.WrongAnswers ?? Enumerable.Empty<Answer> ()).OrderBy (answer => UnityEngine.Random.value).Take (wrongAnswerCount);

			if(wrongAnswerCount != wrongAnswers.Count ())
			{
				Debug.LogErrorFormat("Not enough wrong answers to support {0}correct, {1}wrong in EX(T:{2} W:{3})", correctAnswers.Count(), wrongAnswerCount, exercise.StartTheme, exercise.Word);
				// Draws the next exercise instead; ParseData keeps only exercises that can fill
				// three boards, so this recursion ends.
				return CreateExercise ();
			}
				
			foreach (Answer wrong in wrongAnswers)
			{
				Texture2D image = _images.FindByName (Path.GetFileNameWithoutExtension(wrong.Image));
				result.AddAnswer (image, false);
			}

			// Without this step the correct answers would always fill the first slots.
			result.ShuffleAnswers ();
			return result;
		}
	}
}
