/*
 * Builds a shuffled playlist of word flash cards from the loaded game data, keeping only words
 * tagged with the current settings theme. ParseData fills the playlist, and a non-null playlist is
 * what marks the content as loaded. CreateExercise returns the playlist's current item on the
 * first draw and calls Next on every later one. HasContentForTheme searches the raw data for any
 * word that matches a theme number.
 */
using System.Collections.Generic;
using PrideTra.Helpers;
using UnityEngine;

namespace PrideTra.Games.FlashCards
{
	public sealed class FlashCardsWordExerciseProvider : ExerciseProvider<RenlaLor.FlashCards.FlashCardsGameData, FlashCardsExercise>, IGameExerciseProvider
	{
		/// <summary>
		/// Starts true and is cleared on the first draw; nothing resets it, so a provider instance
		/// returns CurrentItem only once.
		/// </summary>
		private bool _isFirstExercise = true;
		private Playlist<FlashCardsExercise> _wordExercises;

		protected override bool IsContentLoaded => _wordExercises != null;

		protected override string BundleName => "flashcards";

		/// <summary>
		/// Returns false while the data is not yet loaded. Matches words against the given theme.
		/// </summary>
		public bool HasContentForTheme(int theme)
		{
			if (IsDataLoaded)
			{
				foreach (RenlaLor.FlashCards.Word word in Data.Words)
				{
					// The integer theme is compared as its decimal string, so theme 3 matches only
					// a theme value of exactly "3".
					if (PerformWordThemeCheck(word, theme.ToString()))
					{
						return true;
					}
				}
			}

			return false;
		}

		protected override FlashCardsExercise CreateExercise()
		{
			// The first card comes from the playlist's current position without advancing it;
			// every later draw advances.
			if (_isFirstExercise)
			{
				_isFirstExercise = false;

				return _wordExercises.CurrentItem;
			}

			return _wordExercises.Next();
		}

		protected override void ParseData(RenlaLor.FlashCards.FlashCardsGameData data,
			AssetBundle bundle)
		{
			var list = new List<FlashCardsExercise>();

			foreach (RenlaLor.FlashCards.Word word in data.Words)
			{
				// The theme is read from the settings when the data is parsed, so a later theme
				// change does not rebuild this playlist.
				if (PerformWordThemeCheck(word, ElviTraSettings.Theme.ToString()))
				{
					list.Add(new FlashCardsExercise(word.Value));
				}
			}

			_wordExercises = new Playlist<FlashCardsExercise>(list);
			_wordExercises.ShuffleOnLoop = true;
			_wordExercises.Shuffle();
		}

		private bool PerformWordThemeCheck(RenlaLor.FlashCards.Word word, string theme)
		{
			foreach (RenlaLor.FlashCards.Theme wordTheme in word.Themes)
			{
				if (theme == wordTheme.Value)
				{
					return true;
				}
			}

			return false;
		}
	}
}
