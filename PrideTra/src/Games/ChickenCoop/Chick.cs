/*
 * A single clickable letter chick that shows a letter on its Text children and runs coroutine
 * animations for appearing, disappearing, being picked and being put back. IsVisible becomes true
 * only after an appear or deselect animation has finished, and false after a disappear or select
 * animation; ChickController polls it to know when changes have settled. Clicks count only while
 * _clickable is set: it is set by AllChicksAreVisibleMessage and cleared by a formed word, a click
 * or a disappear.
 */
using System.Collections;
using PrideTra.Audio;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PrideTra.Games.ChickenCoop
{
    public sealed class Chick : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private Transform _visual;

        [Space(20)]
        [SerializeField]
        private string _appearTrigger = string.Empty;
        [SerializeField]
        private float _appearTime = 0.4f;
        [Space(10)]
        [SerializeField]
        private string _disappearTrigger = string.Empty;
        [SerializeField]
        private float _disappearTime = 0.4f;

        [Space(20)]
        [SerializeField]
        private string _selectTrigger = string.Empty;
        [SerializeField]
        private float _selectTime = 0.4f;
        [Space(10)]
        [SerializeField]
        private string _deselectTrigger = string.Empty;
        [SerializeField]
        private float _deselectTime = 0.4f;

        [Space(20)]
        [SerializeField]
        private float _maxAnimationDelay = 1f;
        
        [Space(10)]
        [SerializeField]
        private ParticleSystem _appearParticles;

        [Space(10)]
        [SerializeField]
        private ParticleSystem _selectedParticles;

        public bool IsVisible { get; private set; }

        public string Letter { get; private set; }

        private bool _clickable;

        private Animator _animator;

        private Text[] _letterBoxes;

        private void Awake()
        {
            _animator = GetComponentInChildren<Animator>();

            if (_animator == null)
            {
                Debug.LogError("No Animator component found in the Chick Hierarchy");
            }

            _letterBoxes = this.GetComponentsInChildren<Text>();

            MessageSystem.AddListener<WordFormedMessage>(OnWordFormed);
            MessageSystem.AddListener<AllChicksAreVisibleMessage>(OnAllChicksAreVisible);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<WordFormedMessage>(OnWordFormed);
            MessageSystem.RemoveListener<AllChicksAreVisibleMessage>(OnAllChicksAreVisible);
        }

        /// <summary>
        /// Called right after instantiation. It hides the visual so the chick stays hidden until
        /// Appear, and parents with worldPositionStays false so the prefab's local position becomes
        /// relative to the position Transform.
        /// </summary>
        public void PositionInScene(Transform parent)
        {
            _visual.gameObject.SetActive(false);
            transform.SetParent(parent, false);
        }

        public void SetLetter(string letter)
        {
            Letter = letter;
            // Every Text in the hierarchy gets the same letter, and Letter keeps it so code
            // holding the chick can read it.
            foreach (Text letterBox in _letterBoxes)
                letterBox.text = letter;
        }

        private void OnWordFormed( WordFormedMessage message, object sender)
        {
            _clickable = false;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // DoSelect clears _clickable before StartCoroutine returns, because a coroutine runs
            // up to its first yield at once, so repeated clicks send one ChickSelectedMessage. The
            // chick itself is the sender, which tells listeners which one was picked.
            if (_clickable) 
            {
                AudioSourcePool.PlayUserInteraction();

                Select();
                
                MessageSystem.BroadCastToAll<ChickSelectedMessage>( new ChickSelectedMessage(), this );
            }
        }

        public void Appear()
        {
            if (!IsVisible)
            {
                StartCoroutine(DoAppear());
            }
        }

        private IEnumerator DoAppear()
        {
            yield return new WaitForSeconds(Random.value * _maxAnimationDelay);

            MessageSystem.BroadCastToAll<ChickAppearingMessage>( new ChickAppearingMessage(), this);

            _visual.gameObject.SetActive(true);
            
            _appearParticles.Play();

            _animator.SetTrigger(_appearTrigger);

            yield return new WaitForSeconds(_appearTime);

            // Set only after the animation time, so ChickController's visible count does not reach
            // its target while chicks are still popping in.
            IsVisible = true;
        }

        private void OnAllChicksAreVisible( AllChicksAreVisibleMessage message, object sender)
        {
            // Chicks hidden because they were picked stay unclickable.
            if (IsVisible) 
            {
                _clickable = true;
            }
        }

        public void Disappear()
        {
            if (IsVisible)
            {
                StartCoroutine(DoDisappear());
            }
        }

        private IEnumerator DoDisappear()
        {
            // Clickability ends before the random delay, so a chick on its way out can't be
            // picked.
            _clickable = false;

            yield return new WaitForSeconds(Random.value * _maxAnimationDelay);

            _animator.SetTrigger(_disappearTrigger);

            yield return new WaitForSeconds(_disappearTime);

            _visual.gameObject.SetActive(false);

            IsVisible = false;
        }

        private void Select()
        {
            StartCoroutine(DoSelect());
        }

        private IEnumerator DoSelect()
        {
            _clickable = false;

            _selectedParticles.Play();

            _animator.SetTrigger(_selectTrigger);

            yield return new WaitForSeconds(_selectTime);

            // A false IsVisible marks the chick as used; after a wrong word, ChickController calls
            // Deselect on exactly such chicks.
            IsVisible = false;

            _visual.gameObject.SetActive(false);
        }

        public void Deselect()
        {
            StartCoroutine(DoDeselect());
        }

        private IEnumerator DoDeselect()
        {
            yield return new WaitForSeconds(Random.value * _maxAnimationDelay);
            
            _visual.gameObject.SetActive(true);

            _appearParticles.Play();

            _animator.SetTrigger(_deselectTrigger);

            yield return new WaitForSeconds(_deselectTime);

            IsVisible = true;
        }
    }
}
