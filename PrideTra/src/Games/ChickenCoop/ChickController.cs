/*
 * Creates one Chick per configured position and stages each exercise's letters on them. On
 * ExerciseStartedMessage it hides all chicks and waits until none is visible. It then puts the
 * presented letters on the first chicks in list order, makes them appear, waits until that many
 * are visible and broadcasts AllChicksAreVisibleMessage. After a wrong word it brings back the
 * picked chicks and announces visibility again; at game end every chick disappears.
 */
using System.Collections;
using System.Collections.Generic;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.ChickenCoop
{
    public sealed class ChickController : MonoBehaviour
    {
        [SerializeField]
        private Chick _chickPrototype;

        [SerializeField]
        private List<Transform> _chickPositions;

        private List<Chick> _chicks = new List<Chick>();

        private int _letterCount;

        private bool AllChicksAreHidden
        {
            get
            {
                bool result = true;
                foreach (Chick chick in _chicks)
                {
                    if (chick.IsVisible)
                    {
                        result = false;
                        break;
                    }
                }

                return result;
            }
        }

        private int VisibleChickCount
        {
            get
            {
                var result = 0;
                foreach (var chick in _chicks)
                {
                    if (chick.IsVisible)
                    {
                        result++;
                    }
                }

                return result;
            }
        }

        private void OnValidate()
        {
            // Eight positions are expected because an exercise presents up to eight letters (word
            // letters plus distractors capped at eight in total), each on its own chick.
            if (_chickPositions == null || _chickPositions.Count < 8)
            {
                Debug.LogError("Chick Positions contains less than 8 Transforms");
            }
        }

        private void Awake()
        {
            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.AddListener<WrongWordMessage>(OnWrongWord);
            MessageSystem.AddListener<ChickenCoopEndedMessage>(OnGameEnded);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.RemoveListener<WrongWordMessage>(OnWrongWord);
            MessageSystem.RemoveListener<ChickenCoopEndedMessage>(OnGameEnded);
        }

        private void OnGameEnded(ChickenCoopEndedMessage message, object sender)
        {
            foreach (Chick chick in _chicks)
            {
                chick.Disappear();
            }
        }

        private void Start()
        {
            foreach (Transform chickPosition in _chickPositions)
            {
                var chick = Instantiate(_chickPrototype);

                chick.PositionInScene(chickPosition);

                _chicks.Add( chick);
            }
        }

        private void OnExerciseStarted(ExerciseStartedMessage message, object sender)
        {
            StartCoroutine(DoSetLetters(message.Exercise.LettersPresented));
        }

        private IEnumerator DoSetLetters(string[] letters)
        {
            // letters.Length must not exceed the chick count, since letter i goes to chick i; the
            // stored count also drives OnWrongWord and the visibility wait.
            _letterCount = letters.Length;
            
            foreach (Chick chick in _chicks)
                chick.Disappear();

            // Waits frame by frame until every disappear animation, random delay included, has
            // finished, so letters are not swapped on a chick still showing.
            while (!AllChicksAreHidden)
                yield return null;

            for (int i = 0; i < _letterCount; i++)
            {
                _chicks[i].SetLetter(letters[i]);

                _chicks[i].Appear();
            }

            StartCoroutine(DoWaitForAllChicksVisible(isFirstTimeThisRound: true));
        }

        private void OnWrongWord( WrongWordMessage message, object sender)
        {
            for (int i = 0; i < _letterCount; i++)
            {
                // Hidden chicks among the letter chicks are the ones the player picked;
                // deselecting them brings every letter back for another try.
                if (!_chicks[i].IsVisible)
                {
                    _chicks[i].Deselect();
                }
            }

            StartCoroutine(DoWaitForAllChicksVisible(isFirstTimeThisRound: false));
        }

        private IEnumerator DoWaitForAllChicksVisible(bool isFirstTimeThisRound)
        {
            // Counts all chicks, but only the first _letterCount can be visible here; with 7
            // letters, the message goes out on the first frame that 7 chicks have finished
            // appearing.
            while (VisibleChickCount < _letterCount)
            {
                yield return null;
            }
            
            MessageSystem.BroadCastToOthers<AllChicksAreVisibleMessage>( new AllChicksAreVisibleMessage(isFirstTimeThisRound), this );
        }
    }
}
