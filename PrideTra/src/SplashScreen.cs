/*
 * Builds one DOTween sequence in Awake that shows each sprite in turn by fading the child Image
 * in, holding it and fading it out. When the sequence finishes, it loads the configured scene.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace PrideTra
{
	public sealed class SplashScreen : MonoBehaviour
	{
		[SerializeField]
		float _transitionDuration;

		[SerializeField]
		float _stayDuration;

		[SerializeField]
		string SceneToLoad = string.Empty;

		[SerializeField]
		List<Sprite> _splashes;

		Sequence _splashScreenSequence;

		void Awake()
		{
			Image image = GetComponentInChildren<Image>();
			Color color = image.color;
			// Starts transparent so the first sprite fades in from nothing instead of appearing at
			// once.
			color.a = 0f;
			image.color = color;

			_splashScreenSequence = DOTween.Sequence();
			for (int index = 0; index < _splashes.Count; index++)
			{
				// A copy of the loop variable, so each callback sets its own sprite rather than
				// the index reached when the loop ends.
				int currentIndex = index;
				_splashScreenSequence.AppendCallback(delegate
				{
					SetSplashScreenImage(image, currentIndex);
				});
				_splashScreenSequence.Append(image.DOFade(1f, _transitionDuration));
				_splashScreenSequence.AppendInterval(_stayDuration);
				_splashScreenSequence.Append(image.DOFade(0f, _transitionDuration));	
			}
			_splashScreenSequence.onComplete = delegate { ElviTraMaster.LoadScene(SceneToLoad); };
		}

		void SetSplashScreenImage(Image image, int index)
		{
			image.sprite = _splashes[index];
			image.SetNativeSize();
		}
	}
}
