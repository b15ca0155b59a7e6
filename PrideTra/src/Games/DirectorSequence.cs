/*
 * Plays a PlayableDirector timeline when a message of the configured type arrives, then broadcasts
 * an end message chosen by the sequence type. Awake registers the listener and OnDestroy removes
 * it. If the director has no playable asset, the end message goes out at once. Otherwise a
 * coroutine first waits for the time left on the timeline.
 */
using System.Collections;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.Playables;

namespace PrideTra.Games
{
	[RequireComponent(typeof(PlayableDirector))]
	public sealed class DirectorSequence : MonoBehaviour
	{
		/// <summary>
		/// The message type that starts playback; the attribute limits the choice in the inspector
		/// to IMessage implementations.
		/// </summary>
		[SerializeField, ImplementsInterface(typeof(IMessage))]
		private SerializedType _initiatingMessage = null;
		
		[SerializeField]
		private DirectorSequenceType _sequenceType;
		
		[SerializeField]
		private string _inGameCutsceneIdentifier = string.Empty;
		
		[SerializeField]
		private bool _disableAtferPlay = false;
		
		private PlayableDirector _director = null;

		private void Awake()
		{
			_director = GetComponent<PlayableDirector>();
			
			MessageSystem.AddListener(_initiatingMessage, OnInitiated);
		}

		private void OnDestroy()
		{
			MessageSystem.RemoveListener(_initiatingMessage, OnInitiated);
		}

		private void OnInitiated(IMessage message, object sender)
		{
			if (_director.playableAsset != null)
			{
				_director.Play();
				StartCoroutine(DoWaitForEndSequence());
			}
			else
			{
				BroadCastEndOfSequenceMessage();
			}
		}

		private IEnumerator DoWaitForEndSequence()
		{
			// Waits only the remaining time, so a director with duration 10 already at time 2
			// waits 8 seconds.
			var wait = new WaitForSeconds((float)_director.duration - (float)_director.time);
			
			yield return wait;
				
			BroadCastEndOfSequenceMessage();
		}

		private void BroadCastEndOfSequenceMessage()
		{
			switch (_sequenceType)
			{
				case DirectorSequenceType.Intro:
					MessageSystem.BroadCastToOthers(new IntroSequenceEndedMessage(), this);
					break;
				case DirectorSequenceType.EndSequence:
					MessageSystem.BroadCastToOthers(new EndSequenceEndedMessage(), this);
					break;
				case DirectorSequenceType.InGameCutscene:
					MessageSystem.BroadCastToOthers(new InGameCutsceneEndedMessage(_inGameCutsceneIdentifier), this);
					break;
				default:
					break;
			}
			
			// The GameObject is disabled after the broadcast, so listeners still get the end
			// message before it turns off.
			if (_disableAtferPlay == true)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
