/*
 * Loads a content scene additively, finds its PagePairContent, and each frame ties that content's
 * timeline to rotations a subclass reports. Loading starts in Awake when a scene name is
 * serialized, or through LoadScene, after waiting a frame and while ElviTraMaster.IsLoadingGame is
 * true. LateUpdate moves the content to this object, turns it by ContentCounterRotation and scrubs
 * the PlayableDirector by ContentScrubRotation, with 180° mapping to FrameDuration divided by the
 * timeline frame rate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Playables;
using System.Collections;
using UnityEngine.Timeline;

namespace PrideTra
{
	public abstract class BaseContentLoader : MonoBehaviour
	{
		[SerializeField] private string _contentSceneName = string.Empty;
		[SerializeField] private float _followThroughSpeed = 0.75f;
		[SerializeField] private float _followThroughTreshold = 1f;
		
		private PagePairContent _content;
		private PlayableDirector _director;
	
		private float _followThroughSeconds;
	
		public abstract float ContentScrubRotation { get; }
		public abstract float ContentCounterRotation { get; }

		
		public string ContentSceneName { get { return _contentSceneName; } }
		public bool IsLoaded { get { return _content != null; } }

		protected virtual void Awake()
		{
			// An empty serialized name skips loading until LoadScene(string) is called.
			if (!string.IsNullOrEmpty(_contentSceneName))
			{
				LoadScene();
			}
		}

		public void LoadScene(string sceneName)
		{
			_contentSceneName = sceneName;
			LoadScene();
		}

		private void LoadScene()
		{
			StartCoroutine(DoLoadContentScene());
		}

		private IEnumerator DoLoadContentScene()
		{
            yield return null;

			while (ElviTraMaster.IsLoadingGame)
                yield return null;

			if (Application.CanStreamedLevelBeLoaded(_contentSceneName))
			{
				yield return ManagedSceneLoader.LoadSceneAsync(_contentSceneName, LoadSceneMode.Additive);
				var newScene = SceneManager.GetSceneByName(_contentSceneName);

				var rootGameObjects = newScene.GetRootGameObjects();
				for (var i = rootGameObjects.Length - 1; i >= 0; i--)
				{
					if (rootGameObjects[i].GetComponent<Light>() != null)
					{
						Destroy(rootGameObjects[i]);
					}
					else if (_content == null)
					{
						rootGameObjects[i].GetComponentInChildren<PagePairContent>();
					}
				}

				// The first root whose hierarchy holds a PagePairContent supplies _content; if
				// none does, IsLoaded stays false and LateUpdate does nothing.
				for (var i = 0; _content == null && i < rootGameObjects.Length; i++)
				{
					_content = rootGameObjects[i].GetComponentInChildren<PagePairContent>();
				}

				if (_content == null)
				{
					Debug.LogErrorFormat("pagePairContent Scene '{0}' does not contain a PagePairContent component.", _contentSceneName);
				}
			}
			else
			{
				Debug.LogErrorFormat("No PagePairContent Scene found with name '{0}'.", _contentSceneName);
			}
		}

		public void OnDestroy()
		{
			Unload();
		}

		/// <summary>
		/// Also called from OnDestroy and when a booklet closes; clearing _content stops LateUpdate
		/// from driving the timeline.
		/// </summary>
		public void Unload()
		{
			ManagedSceneLoader.UnloadSceneAsync(_contentSceneName);
			_content = null;
		}

		private void LateUpdate()
		{
			if (IsLoaded)
			{
				_content.transform.position = transform.position;
				_content.transform.rotation = Quaternion.Euler(0f, 0f, ContentCounterRotation);
			
				var normalizedScrubbingRotation = ContentScrubRotation / 180f;

				if (_director == null)
				{
					_director = _content.GetComponent<PlayableDirector>();
				}
			
				var settings = (_director.playableAsset as TimelineAsset).editorSettings;
				var frameRate = (float)settings.frameRate;

				// Example: FrameDuration 48 at 24 frames per second and a scrub rotation of 90°
				// (normalized 0.5) give 1 second.
				var time = (_content.FrameDuration / frameRate) * normalizedScrubbingRotation;
				// Below the threshold (1 by default, i.e. 180°) the extra time resets. At or above
				// it, _followThroughSpeed seconds per second are added past the scrubbed time
				// until that would reach the director duration, after which the time is held at
				// the end.
				if (normalizedScrubbingRotation < _followThroughTreshold)
				{
					_followThroughSeconds = 0;
				}
				else if (time + _followThroughSeconds < _director.duration)
				{
					_followThroughSeconds += _followThroughSpeed * Time.deltaTime;
					time += _followThroughSeconds;
				}
				else
				{
					time = (float)_director.duration;
				}
			
				_director.time = time;
				_director.Evaluate();
			}
		}
	}
}
