/*
 * Holds the answers for one exercise, added one at a time. It can reorder them at random and write
 * them out as text for logging.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PrideTra.Games.RaftingCrew
{
    public sealed class RaftingCrewExercise
    {
        public List<RaftingCrewAnswer> Answers { get; private set; }
        
        public RaftingCrewExercise()
        {
            Answers = new List<RaftingCrewAnswer>();
        }

        public void AddAnswer(string text, AudioClip audio)
        {
            Answers.Add(new RaftingCrewAnswer(text, audio));
        }

        public void AddAnswer(Texture2D image, AudioClip audio)
        {
            Answers.Add(new RaftingCrewAnswer(image, audio));
        }

        public void ShuffleAnswers()
        {
            // Sorting by a fresh random key per element builds a new list. The Answers reference
            // changes, so any caller holding the old list keeps the old order.
            Answers = Answers.OrderBy(rnd => Random.value).ToList();
        }

        public string DebugString()
        {
            var ret = "";
            ret += "Answers : ";
            foreach (var answer in Answers)
            {
                ret += answer.Text + " / ";
            }

            return ret;
        }
    }
}
