/*
 * Shows a localized instruction line and, when it is pressed, plays the interaction sound and the
 * audio clip tied to the same key. Show must run before a press, because the key it stores is what
 * the press replays.
 */
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Loca;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PrideTra
{   
    public class AdditionalInstruction : MonoBehaviour, IPointerDownHandler
    {
		Text _text;
		string _key;

		void Awake()
		{
			_text = this.SafeGetChildComponent<Text>();
        }

		public void Show(string key)
        {
			_key = key;
			_text.text = TextLocalization.Get(_key);
			gameObject.SetActive(true);
        }

		public void Hide()
        {
			gameObject.SetActive(false);
        }

		public void OnPointerDown(PointerEventData eventData)
		{
			AudioSourcePool.PlayUserInteraction();
			CopyAudioProvider.PlayAudioClipByKey(_key);
		}
	}
}
