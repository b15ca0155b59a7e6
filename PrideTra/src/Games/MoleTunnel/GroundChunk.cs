/*
 * Holds one stretch of ground for a single exercise, and Reset refills it. Old gifts are cleared,
 * one gift per answer is placed at the spawn point with the same index, the broken dirt walls are
 * reactivated and the question board gets the new question.
 */
using PrideTra.Helpers;
using UnityEngine;
using QuestionBoard = PrideTra.Games.Cataoke.QuestionBoard;

namespace PrideTra.Games.MoleTunnel
{
    public sealed class GroundChunk : MonoBehaviour
    {
        [SerializeField] float _size;
        [SerializeField] Transform _giftContainer;
        [SerializeField] Gift _giftPrototype;
        [SerializeField] DirtWall[] _dirtWalls;
        [SerializeField] Transform[] _giftSpawnPoints;

        QuestionBoard _questionBoard;

        public float Size { get { return _size; } }

        void Awake()
        {
            _questionBoard = this.SafeGetChildComponent<QuestionBoard>(true);
        }

        public void Reset(MoleTunnelExercise exercise)
        {
            // Destroy current gifts
            foreach (Transform gift in _giftContainer)
            {
                Destroy(gift.gameObject);
            }

            // Instantiate new gifts
            for (int i = 0; i < exercise.Answers.Count; i++)
            {
                var answer = exercise.Answers[i];
                var gift = Instantiate(_giftPrototype);

                gift.transform.SetParent(_giftContainer);
                gift.transform.position = _giftSpawnPoints[i].position;

                gift.SetData(answer);
            }
            
            // Activate walls
            foreach (var wall in _dirtWalls)
            {
                wall.gameObject.SetActive(true);
            }

            _questionBoard.SetQuestion(exercise.Question, exercise.QuestionAudio);
        }
    }
}
