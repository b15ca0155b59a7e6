/*
 * One question plus its answers. The provider appends correct answers first, then wrong ones, then
 * shuffles.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PrideTra.Games.Campfire
{
	public class CampfireExercise
	{
		public CampfireQuestion Question { get; private set; }
		public List<CampfireAnswer> Answers { get; private set; }

		public CampfireExercise(string question, AudioClip questionAudio)
		{
			Question = new CampfireQuestion(question, questionAudio);
			Answers = new List<CampfireAnswer> ();
		}

		public void AddAnswer(Texture2D image, bool isCorrect)
		{
			Answers.Add (new CampfireAnswer (image, isCorrect));
		}

		public void ShuffleAnswers()
		{
			// Ordering by a fresh Random.value per answer randomises the order; ToList replaces
			// the list, so earlier references keep the old order.
			Answers = Answers.OrderBy (answer => Random.value).ToList();
		}
	}
}
