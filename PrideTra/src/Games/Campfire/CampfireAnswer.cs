/*
 * Pairs an answer image with its correctness flag; only the constructor sets them.
 */
using UnityEngine;

namespace PrideTra.Games.Campfire
{
	public class CampfireAnswer
	{
		public Texture2D Image { get; private set; }
		public bool IsCorrect { get; private set; }

		public CampfireAnswer(Texture2D image, bool isCorrect)
		{
			Image = image;
			IsCorrect = isCorrect;
		}
	}
}
