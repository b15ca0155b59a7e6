/*
 * Pairs the question text with its audio clip; only the constructor sets them.
 */
using UnityEngine;

namespace PrideTra.Games.Campfire
{
	public class CampfireQuestion
	{
		public string Value { get; private set; }
		public AudioClip Audio { get; private set; }

		public CampfireQuestion(string value, AudioClip clip)
		{
			Value = value;
			Audio = clip;
		}
	}
}
