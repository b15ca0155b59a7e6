/*
 * Shows the exercise text at the top of the stage and, when answers are part of the text, handles
 * clicks on its words. Correct answers are text links with ID "answer": clicking one colors it
 * with the highlight color and broadcasts CorrectWordClickedMessage. Clicking any other word
 * colors it with the wrong-answer color, broadcasts WrongWordClickedMessage and shakes the screen.
 * SetText replaces the text with a shrink and grow animation, then draws a box behind each word,
 * and a clicked word's box is hidden. After all cats' feedback ends, QuestionCompletedMessage is
 * broadcast once every link has been clicked.
 */
using System.Collections.Generic;
using DG.Tweening;
using PrideTra.Audio;
using PrideTra.Messages;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra.Games.Cataoke
{
    /// <summary>The screen that appears at the top of the stage.</summary>
    public sealed class CataokeScreen : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>Time the cat screen fades in and out.</summary>
        public static readonly float catScreenTextAnimTime = .2f;

        [SerializeField]
        private UnityEngine.Color32 _highLightColor = UnityEngine.Color.green;

        [SerializeField]
        private UnityEngine.Color32 _wrongAnswerColor = UnityEngine.Color.red;

        [SerializeField]
        private TMP_Text _text = null;

        [SerializeField]
        private SpriteRenderer _wordBoxPrefab = null;
        
        /// <summary>
        /// Both lists stop repeat clicks from recoloring or broadcasting again; they are cleared
        /// when new text is swapped in.
        /// </summary>
        private readonly List<int> _clickedLinkIndexes = new List<int>();
        private readonly List<int> _clickedWordIndexes  = new List<int>();
        /// <summary>
        /// One box per word, added in word order, so a word index from the text also indexes its
        /// box.
        /// </summary>
        private List<SpriteRenderer> _boxes  = new List<SpriteRenderer>();
        /// <summary>
        /// Taken from this screen's own scale and used to grow the text back in SetText.
        /// </summary>
        private Vector3 _defaultScale;

        private void Awake()
        {
	        _defaultScale = transform.localScale;
			MessageSystem.AddListener<AllCatsFeedbackEndedMessage>(OnFeedbackEnded);
        }

        private void OnDestroy()
        {
	        MessageSystem.RemoveListener<AllCatsFeedbackEndedMessage>(OnFeedbackEnded);
        }

        /// <summary>Set the text shown on the screen.</summary>
        /// <param name="text">Screen text.</param>
        public void SetText(string text)
        {
	        // Old boxes go at once, before the shrink animation starts.
	        if (_boxes.Count > 0)
	        {
		        foreach (var box in _boxes)
		        {
					// The whole box object goes, not only its SpriteRenderer.
					Destroy(box.gameObject);
		        }
				
				_boxes.Clear();
	        }           
            // Shrinks the text, swaps the text and clears the click lists while it is invisible,
            // grows it back, and only then draws boxes so they are built from the new text's
            // layout.
            DOTween.Sequence()
                .Append(_text.transform.DOScale(0.00001f, catScreenTextAnimTime)) // Can't use zero samll number.
                .AppendCallback(() =>
                {
                    _text.text = text;
                    _clickedLinkIndexes.Clear();
                    _clickedWordIndexes.Clear();
                })
                .Append(_text.transform.DOScale(_defaultScale, catScreenTextAnimTime))
                .AppendCallback(() =>
                {
                    if (ExerciseController.AnswersArePartOfText)
                    {
						DrawRectangles();
                    }
                });
        }

        /// <inheritdoc />
        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks do nothing unless answers are part of the text and user input is currently
            // allowed.
            if (!ExerciseController.AnswersArePartOfText || !StateObserver.UserInputPossible)
            {
                return;
            }

            // Each lookup returns -1 when the click hits no word or no link.
            int wordIndex = TMP_TextUtilities.FindIntersectingWord(_text, eventData.position, eventData.pressEventCamera);
            int linkIndex = TMP_TextUtilities.FindIntersectingLink(_text, eventData.position, eventData.pressEventCamera);
            
            if (wordIndex != -1)
            {
	            _boxes[wordIndex].gameObject.SetActive(false);
            }

            // Links come first. A new link that is not an "answer" link does nothing, and an
            // already clicked link falls through to the word branch below.
            if (linkIndex != -1 && !_clickedLinkIndexes.Contains(linkIndex))
            {
	            TMP_LinkInfo linkInfo = _text.textInfo.linkInfo[linkIndex];
	            if (linkInfo.GetLinkID() == "answer")
	            {
		            _clickedLinkIndexes.Add(linkIndex);
		            // The word is recorded too, so a repeat click on the same word, which fails
		            // the link check above, is not taken as a wrong answer below.
		            _clickedWordIndexes.Add(wordIndex);
					
		            for (int i = 0; i < linkInfo.linkTextLength; i += 1)
		            {
			            ColorCharacter(linkInfo.linkTextfirstCharacterIndex + i, _highLightColor);
		            }

		            AudioSourcePool.PlayUserInteraction();
		            // Pushes the edited vertex colors to the mesh; without it the new colors would
		            // not show.
		            _text.UpdateVertexData();
		            MessageSystem.BroadCastToOthers(new CorrectWordClickedMessage(), this);
	            }
			}
            else if (wordIndex != -1 && !_clickedWordIndexes.Contains(wordIndex))
            {
                _clickedWordIndexes.Add(wordIndex);

                TMP_WordInfo wordInfo = _text.textInfo.wordInfo[wordIndex];
                for (int i = 0; i < wordInfo.characterCount; i += 1)
                {
                    ColorCharacter(wordInfo.firstCharacterIndex + i, _wrongAnswerColor);
                }

                AudioSourcePool.PlayUserInteraction();
                _text.UpdateVertexData();
                MessageSystem.BroadCastToOthers(new WrongWordClickedMessage(), this);
                transform.DOShakePosition(.25f, new Vector3(.065f, .065f), 25, 90f, false, false);
            }
        }

        private void ColorCharacter(int charIndex, Color32 color)
        {
            // Each visible character is a quad of four vertices starting at vertexIndex in its
            // material's mesh; an invisible one, such as a space, has no quad of its own.
            if (!_text.textInfo.characterInfo[charIndex].isVisible)
                return;
            // Colors live in the mesh of the character's material, so both the mesh and the vertex
            // position are needed.
            int meshIndex = _text.textInfo.characterInfo[charIndex].materialReferenceIndex;
            int index = _text.textInfo.characterInfo[charIndex].vertexIndex;

            Color32[] vertexColors = _text.textInfo.meshInfo[meshIndex].colors32;
            // With vertexIndex 8, vertices 8 to 11 get the color.
            vertexColors[index + 0] = color;
            vertexColors[index + 1] = color;
            vertexColors[index + 2] = color;
            vertexColors[index + 3] = color;
        }

        /// <summary>
        /// Runs after each round of cat feedback; the question ends only once the number of clicked
        /// links reaches the text's link count.
        /// </summary>
        private void OnFeedbackEnded(AllCatsFeedbackEndedMessage message, object sender)
        {
            // The count covers every link in the text, not only "answer" links; with 2 links, the
            // feedback ending after the second click completes the question.
            if (_clickedLinkIndexes.Count >= _text.textInfo.linkCount)
            {
                MessageSystem.BroadCastToOthers(new QuestionCompletedMessage(), this);
            }
        }

		private void DrawRectangles()
		{
			// A descender letter anywhere in the text makes every box on every line use the lower
			// offset 11 and height 43 instead of 4 and 36.
			bool hasDecender = _text.text.IndexOfAny("gjpqy".ToCharArray()) >= 0;
	
			for (int i = 0; i < _text.textInfo.wordCount; i += 1)
			{
				TMP_WordInfo word = _text.textInfo.wordInfo[i];
				TMP_CharacterInfo firstChar = _text.textInfo.characterInfo[word.firstCharacterIndex];
				TMP_CharacterInfo lastChar = _text.textInfo.characterInfo[word.lastCharacterIndex];
	
				Vector3 bottomPos = firstChar.bottomLeft;
				Vector3 rightPos = lastChar.bottomRight;
				float yPos = _text.textInfo.lineInfo[firstChar.lineNumber].baseline - (hasDecender ? 11f : 4f);
				SpriteRenderer wordBox = Instantiate(_wordBoxPrefab, _text.transform, false);
				// The box starts 4 left of the word and is 8 wider, leaving 4 on each side; a word
				// from x 10 to 50 gives a box at 6 with width 48.
				wordBox.transform.localPosition = new Vector3(bottomPos.x - 4f, yPos);
				wordBox.size = new Vector2(rightPos.x - bottomPos.x + 8f,  hasDecender ? 43f : 36f);
				_boxes.Add(wordBox);
			}
		}
    }
}
