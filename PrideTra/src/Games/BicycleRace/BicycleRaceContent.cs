/*
 * Holds one ordering exercise built from loaded content: a subject text plus answers, each either
 * text or an image. Each answer records its position at the time it was added as Index, and that
 * is the correct order. ShuffleAnswers scrambles the list so the player has to restore it.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace PrideTra.Games.BicycleRace {
	public sealed class BicycleRaceExercise {
		public string SubjectText { get; private set; }
		public List<BicycleRaceAnswer> Answers { get; private set; }

		public BicycleRaceExercise(string subjectText) {
			SubjectText = subjectText;
			Answers = new List<BicycleRaceAnswer>();
		}

		public void AddAnswer(string text) {
			// Index equals the list length before the add, so answers added in turn get 0, 1, 2
			// and so on.
			Answers.Add(new BicycleRaceAnswer(text, Answers.Count));
		}

		public void AddAnswer(Texture2D image) {
			Answers.Add(new BicycleRaceAnswer(image, Answers.Count));
		}

		/// <summary>
		/// Repeats the shuffle until at least one answer is out of place. With fewer than two
		/// answers the order is always correct, so it is left as it is.
		/// </summary>
		public void ShuffleAnswers() {
			var isOrderStillCorrect = false;
			do {
				// Each element gets a fresh random key. For example, indices 0,1,2 shuffled to
				// 2,0,1 already differ at position 0, which ends the loop.
				Answers = Answers.OrderBy(rnd => Random.value).ToList();
				isOrderStillCorrect = true;
				for(var i = 0; i < Answers.Count; i++) {
					if(Answers[i].Index != i) {
						isOrderStillCorrect = false;
						break;
					}
				}
			} while(isOrderStillCorrect && Answers.Count > 1);
		}

		public string DebugString() {
			string s = "";
			s += string.IsNullOrEmpty(SubjectText) ? "" : SubjectText + ", ";
			s += "Answers : ";
			foreach(var answer in Answers) {
				// Image answers have a null Text, which string concatenation treats as empty.
				s += answer.Text + " / ";
			}
			return s;
		}
	}

	/// <summary>
	/// Each constructor sets either Text or Image, not both; HasImage tells which one an answer
	/// uses.
	/// </summary>
	public sealed class BicycleRaceAnswer {
		public string Text { get; private set; }
		public Texture2D Image { get; private set; }
		public int Index { get; private set; }

		public bool HasImage { get { return Image != null; } }

		public BicycleRaceAnswer(string text, int index) {
			Text = text;
			Index = index;
		}

		public BicycleRaceAnswer(Texture2D image, int index) {
			Image = image;
			Index = index;
		}
	}
}
