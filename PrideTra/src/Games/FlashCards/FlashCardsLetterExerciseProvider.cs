/*
 * Builds a shuffled playlist of letter flash cards from the loaded game data, keeping only letters
 * tagged with the current settings theme. ParseData fills the playlist, and a non-null playlist is
 * what marks the content as loaded. CreateExercise then draws every card with Next.
 * HasContentForTheme checks the raw data instead, looking for any letter that matches a theme
 * number.
 */
using System.Collections.Generic;
using PrideTra.Helpers;
using UnityEngine;

namespace PrideTra.Games.FlashCards
{
	public sealed class FlashCardsLetterExerciseProvider : ExerciseProvider<RenlaLor.FlashCards.FlashCardsGameData, FlashCardsExercise>, IGameExerciseProvider
	{
		private Playlist<FlashCardsExercise> _letterExercises;

		protected override bool IsContentLoaded => _letterExercises != null;

		protected override string BundleName => "flashcards";

		/// <summary>
		/// Returns false while the data is not yet loaded. Matches letters against the given theme.
		/// </summary>
		public bool HasContentForTheme(int theme)
		{
			if (IsDataLoaded)
			{
				foreach (RenlaLor.FlashCards.Letter letter in Data.Letters)
				{
					// Themes are compared as strings, so theme 3 matches only a theme value of
					// exactly "3".
					if (PerformLetterThemeCheck(letter, theme.ToString()))
					{
						return true;
					}
				}
			}

			return false;
		}

		protected override FlashCardsExercise CreateExercise()
		{
			return _letterExercises.Next();
		}

		protected override void ParseData(RenlaLor.FlashCards.FlashCardsGameData data,
			AssetBundle bundle)
		{
			var list = new List<FlashCardsExercise>();

			foreach (RenlaLor.FlashCards.Letter letter in data.Letters)
			{
				// Filtering uses the theme from the settings at parse time, so a theme changed
				// later does not alter this playlist.
				if (PerformLetterThemeCheck(letter, ElviTraSettings.Theme.ToString()))
				{
					list.Add(new FlashCardsExercise(letter.Value));
				}
			}

			_letterExercises = new Playlist<FlashCardsExercise>(list);
			_letterExercises.ShuffleOnLoop = true;
			// The list is shuffled before the first draw, so the starting order is not the data
			// order.
			_letterExercises.Shuffle();
		}

		private bool PerformLetterThemeCheck(RenlaLor.FlashCards.Letter letter, string theme)
		{
			foreach (RenlaLor.FlashCards.Theme letterTheme in letter.Themes)
			{
				if (theme == letterTheme.Value)
				{
					return true;
				}
			}

			return false;
		}
	}
}
