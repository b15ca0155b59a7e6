/*
 * Holds one exercise: a question, a text or image subject, optional audio and an open list of
 * answers. CullForGame builds a playable copy with a random subset of those answers, and the
 * provider calls it each time it hands out an exercise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PrideTra.Games.MoleTunnel
{
    public sealed class MoleTunnelExercise
    {
        public string Question { get; private set;}
        public string SubjectText {get; private set; }
        public Texture2D SubjectImage { get; private set; }
        public List<MoleTunnelAnswer> Answers { get; private set; }
        public AudioClip QuestionAudio { get; private set; }
        public AudioClip WordAudio  { get; private set; }
        public bool HasImage { get { return SubjectImage != null; } }

        public MoleTunnelExercise(string question, string subject, AudioClip questionAudio=null, AudioClip wordAudio=null) : this(question, questionAudio, wordAudio)
        {
            SubjectText = subject;
        }
        public MoleTunnelExercise(string question, Texture2D subject, AudioClip questionAudio=null, AudioClip wordAudio=null) : this(question, questionAudio, wordAudio)
        {
            SubjectImage = subject;
        }

        /// <summary>
        /// Shared by both public constructors, which set only the subject afterwards, so Answers
        /// always starts empty.
        /// </summary>
        private MoleTunnelExercise(string question, AudioClip questionAudio=null, AudioClip wordAudio=null)
        {
            Answers = new List<MoleTunnelAnswer>();
            Question = question;
            QuestionAudio = questionAudio;
            WordAudio = wordAudio;
        }

        public MoleTunnelExercise CullForGame(int nbAnswers)
        {
            MoleTunnelExercise exercise; 
            if(HasImage)
            {
                exercise = new MoleTunnelExercise(Question, SubjectImage, QuestionAudio, WordAudio);
            }
            else
            {
                exercise = new MoleTunnelExercise(Question, SubjectText, QuestionAudio, WordAudio);
            }

            // OrderBy on Random.value computes one key per element and so acts as a shuffle. With
            // nbAnswers 4, one right and five wrong answers, the copy gets the right answer and
            // three random wrong ones in random order. Fewer wrong answers give a shorter list,
            // and the answer objects are shared with this exercise, not copied.
            var rightAnswers = Answers.Where(a => a.IsCorrect).OrderBy(a => UnityEngine.Random.value).Take(1);
            foreach(var answer in Answers.Where(a => !a.IsCorrect).OrderBy(a => UnityEngine.Random.value).Take(nbAnswers-1).Concat(rightAnswers).OrderBy(a => UnityEngine.Random.value))
            {
                exercise.AddAnswer(answer);
            }

            return exercise;
        }

        public void AddAnswer(MoleTunnelAnswer answer)
        {
            Answers.Add(answer);
        }
    }
}
