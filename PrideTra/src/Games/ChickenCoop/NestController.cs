/*
 * Places and drives the eight ChickenCoop nests. For each exercise it hides every nest, waits
 * until all of them report hidden, then lays out one nest per letter along a symmetric arch. Each
 * selected chick goes into the first empty nest. A wrong letter, or filling the last nest, ends
 * the word. DoGiveFeedBack then plays each nest's feedback in order, builds the spelled word,
 * clears the chicks and broadcasts whether it matched. The static MaxDistanceBetweenNests is set
 * here and read by Nest to scale its startle tilt.
 */
using System.Collections;
using System.Collections.Generic;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.ChickenCoop
{
    public sealed class NestController : MonoBehaviour
    {
        [SerializeField]
        float _nestOffset = 0.5f;
        [SerializeField]
        float _slopeStrength = 1f;

        [SerializeField]
        Nest _nestPrototype;
        [SerializeField]
        Transform _nestAnchor;

        /// <summary>
        /// A fixed pool that Start fills with instances of _nestPrototype, reused for every
        /// exercise. Only the first CorrectLetters.Length nests are placed per exercise.
        /// </summary>
        Nest[] _nests = new Nest[8];
        ChickenCoopExercise _currentExercise;

        /// <summary>
        /// The world-space x distance between the first and last placed nest, refreshed after every
        /// layout.
        /// </summary>
        public static float MaxDistanceBetweenNests { get; private set; }

        int NbNeededLetters { get { return _currentExercise.CorrectLetters.Length; } }
        bool AllNestsAreHidden
        {
            get
            {
                bool allHidden = true;
                foreach (Nest n in _nests)
                {
                    if (n.IsVisible)
                    {
                        allHidden = false;
                        break;
                    }
                }
                return allHidden;
            }
        }

        void Awake()
        {
            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.AddListener<ChickSelectedMessage>(OnChickSelected);
            MessageSystem.AddListener<ChickenCoopEndedMessage>(OnGameEnded);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.RemoveListener<ChickSelectedMessage>(OnChickSelected);
            MessageSystem.RemoveListener<ChickenCoopEndedMessage>(OnGameEnded);
        }

        void OnGameEnded(ChickenCoopEndedMessage message, object sender)
        {
            foreach (Nest n in _nests)
            {
                n.Disappear();
            }
        }

        void Start()
        {
            for (int i = 0; i < _nests.Length; i++)
            {
                _nests[i] = Instantiate(_nestPrototype);
                _nests[i].PositionInScene(_nestAnchor);
            }
        }

        void OnExerciseStarted(ExerciseStartedMessage message, object sender)
        {
            StartCoroutine(DoSetNests(message.Exercise));
        }

        IEnumerator DoSetNests(ChickenCoopExercise exerciseData)
        {
            _currentExercise = exerciseData;

            // Clear nests
            foreach (Nest n in _nests)
            {
                n.Disappear();
            }
            // Checked once per frame until every nest's delayed disappear has finished and cleared
            // IsVisible.
            while (!AllNestsAreHidden)
            {
                yield return null;
            }

            for (int i = 0; i < exerciseData.CorrectLetters.Length; i++)
            {
                // Centers the index around zero and bends the row into a downward parabola, with
                // the middle nests highest. With 4 letters and offset 0.5, i = 0 gives
                // offsetFromMiddle -1.5, height -2.25 × slope and x -0.75, and i = 3 gives x 0.75.
                float offsetFromMiddle = (i - NbNeededLetters * 0.5f + 0.5f);
                float height = -offsetFromMiddle * offsetFromMiddle * _slopeStrength;
                _nests[i].SetRequestedLetter(exerciseData.CorrectLetters[i]);
                _nests[i].transform.localPosition = new Vector3(i * _nestOffset - NbNeededLetters * _nestOffset * 0.5f + _nestOffset * 0.5f, height, 0);
                _nests[i].Appear();
            }
            // Read after positions are set, so it reflects the new layout. In the example above,
            // with no parent scaling, it is 1.5.
            MaxDistanceBetweenNests = Mathf.Abs(_nests[0].transform.position.x - _nests[NbNeededLetters - 1].transform.position.x);
        }

        void OnChickSelected(ChickSelectedMessage message, object sender)
        {
            int testIndex = 0;
            // Finds the first of the needed nests that has no chick yet; letters always fill from
            // the left.
            for (; testIndex < NbNeededLetters; testIndex++)
            {
                if (!_nests[testIndex].HasChick)
                    break;
            }

            // ShowChick runs first, so the letter is always placed. Feedback starts when that
            // letter is wrong or when the nest just filled was the last needed one; for a 3-letter
            // word, that is the chick placed at index 2.
            if (!_nests[testIndex].ShowChick((sender as Chick).Letter) || testIndex == NbNeededLetters - 1)
            {
                MessageSystem.BroadCastToAll(new WordFormedMessage(), this);
                StartCoroutine(DoGiveFeedBack());
            }
        }

        IEnumerator DoGiveFeedBack()
        {
            string answer = string.Empty;
            foreach (Nest n in _nests)
            {
                if (n.HasChick)
                {
                    // Each chick's feedback finishes before the next one starts, and letters are
                    // appended in nest order to form the word.
                    yield return StartCoroutine(n.DoGiveFeedback());
                    answer = string.Format("{0}{1}", answer, n.SelectedLetter);
                }
            }
            foreach (Nest n in _nests)
            {
                n.HideChick();
            }
            int nbChicksleft;
            // Waits frame by frame until every nest has finished its timed hide and cleared its
            // letter, so the result is broadcast only after the chicks are gone.
            do
            {
                nbChicksleft = 0;
                foreach (Nest n in _nests)
                {
                    nbChicksleft += n.HasChick ? 1 : 0;
                }
                yield return null;
            }
            while (nbChicksleft != 0);
            // Compares the letters that were placed, in order, with the target word; a word cut
            // short by a wrong letter never matches.
            if (answer == _currentExercise.WordToSpell)
            {
                MessageSystem.BroadCastToAll(new ExerciseCompletedMessage(), this);
            }
            else
            {
                MessageSystem.BroadCastToAll(new WrongWordMessage(), this);
            }
        }
    }
}
