/*
 * Keeps at most one dirt heap alive: the mole's first jump spawns it with a pop-up scale tween,
 * ground movement shifts it by the same amount, and completed digging destroys it.
 */
using DG.Tweening;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.MoleTunnel
{
    public sealed class MoleHeapSpawner : MonoBehaviour
    {
        [SerializeField]
        private Transform _moleHeapPrefab;

        private Transform _currentHeap;

        void Awake()
        {
            MessageSystem.AddListener<MoleJumpMessage>(OnMoleJump);
            MessageSystem.AddListener<DiggingCompletedMessage>(OnDiggingCompleted);
            MessageSystem.AddListener<GroundMovedMessage>(OnGroundMoved);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<MoleJumpMessage>(OnMoleJump);
            MessageSystem.RemoveListener<DiggingCompletedMessage>(OnDiggingCompleted);
            MessageSystem.RemoveListener<GroundMovedMessage>(OnGroundMoved);
        }

        private void OnMoleJump(MoleJumpMessage message, object sender)
        {
            // A jump while a heap is alive does nothing. Once the Destroy in OnDiggingCompleted
            // takes effect at the end of the frame, Unity's overloaded == reports the field as
            // null, so the next jump creates a fresh heap.
            if(_currentHeap == null)
            {
                _currentHeap = Instantiate(_moleHeapPrefab, transform);
                // The heap starts flat and grows to full height in 0.3 s, with OutBack
                // overshooting briefly.
                _currentHeap.transform.localScale = new Vector3(1, 0, 1);
                _currentHeap.transform.DOScaleY(1, 0.3f).SetEase(Ease.OutBack);

                MessageSystem.BroadCastToOthers(new MoleHeapSpawnedMessage(), this);
            }
        }

        private void OnDiggingCompleted(DiggingCompletedMessage message, object sender)
        {
            if(_currentHeap != null)
            {
                Destroy(_currentHeap.gameObject);
            }
        }

        private void OnGroundMoved(GroundMovedMessage message, object sender)
        {
            if(_currentHeap != null)
            {
                // Subtracts Translation from world x, so a heap at x 3 with Translation 0.5 moves
                // to 2.5; y and z stay unchanged.
                _currentHeap.position = new Vector3(_currentHeap.position.x - message.Translation, _currentHeap.position.y, _currentHeap.position.z);
            }
        }
    }
}
