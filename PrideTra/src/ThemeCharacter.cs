/*
 * Counts presses on the character. The press that reaches the limit shows the app version in a
 * text balloon, and the press that reaches twice the limit hides it and restarts the count.
 */
using PrideTra.Games;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra
{
    public sealed class ThemeCharacter : MonoBehaviour, IPointerDownHandler
	{
		[SerializeField]
		TextBalloon _textBalloon;

        [SerializeField]
        int _pressLimit = 5;
		
        int pressCounter;

		void Start () 
        {
			_textBalloon.Hide();
		}
		
        public void OnPointerDown(PointerEventData eventData)
        {
            pressCounter++;
            // With the default limit of 5, the fifth press shows the version and the tenth hides
            // it.
            if(pressCounter == _pressLimit)
            {
				_textBalloon.Show(VersionInfo.Version.ToString());
            }
            if (pressCounter ==  _pressLimit * 2)
            {
				_textBalloon.Hide();
                pressCounter = 0;
            }
        }
	}
}
