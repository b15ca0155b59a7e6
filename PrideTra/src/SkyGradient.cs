/*
 * Fades a RawImage's alpha in when a theme is selected and out when going back to themes, each
 * after an optional wait. Starting a new fade stops any fade still running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PrideTra.Messages;

namespace PrideTra
{
[RequireComponent(typeof(RawImage))]
public class SkyGradient : MonoBehaviour
{
	[SerializeField]
	private float _fadeInTime               = 0.5f;
	[SerializeField]
	private float _fadeOutTime              = 0.5f;
	[SerializeField]
	private float _waitBeforeFadeInTime     = 0.0f;
	[SerializeField]
	private float _waitBeforeFadeOutTime    = 0.0f;

	private float _currentAlpha             = 0.0f;
	private RawImage _gradient              = null;

	private void Awake()
	{
		_gradient = GetComponent<RawImage>();
		// Applies the starting alpha of 0, so the gradient stays hidden until the first theme is
		// selected.
		UpdateVisual();

		MessageSystem.AddListener<ThemeSelectedMessage>(OnThemeSelected);
		MessageSystem.AddListener<GoBackToThemesMessage>(OnGoBackToThemes);
	}

	private void OnDestroy()
	{
		MessageSystem.RemoveListener<ThemeSelectedMessage>(OnThemeSelected);
		MessageSystem.RemoveListener<GoBackToThemesMessage>(OnGoBackToThemes);
	}

	private void UpdateVisual()
	{
		var color = _gradient.color;
		color.a = _currentAlpha;
		_gradient.color = color;
	}

	#region events
	private void OnThemeSelected(ThemeSelectedMessage message, object sender)
	{
		// A running fade is stopped first, so fast back-and-forth never runs two fades that fight
		// over the alpha.
		StopAllCoroutines();
		StartCoroutine(DoFadeIn());
	}

	private void OnGoBackToThemes(GoBackToThemesMessage message, object sender)
	{
		StopAllCoroutines();
		StartCoroutine(DoFadeOut());
	}  
	#endregion

	private IEnumerator DoFadeIn()
	{
		yield return new WaitForSeconds(_waitBeforeFadeInTime);

		float t = 0;

		// Alpha is t divided by the fade time. For example, 0.1 s into a 0.5 s fade gives 0.2. The
		// last step can pass 1, so the final assignment sets exactly 1.
		while (t <= _fadeInTime)
		{
			t += Time.deltaTime;

			_currentAlpha = t / _fadeInTime;
			UpdateVisual();

			yield return null;
		}

		_currentAlpha = 1;
		UpdateVisual();
	}

	private IEnumerator DoFadeOut()
	{
		yield return new WaitForSeconds(_waitBeforeFadeOutTime);

		float t = 0;

		while (t <= _fadeOutTime)
		{
			t += Time.deltaTime;

			// This fade starts from 1 whatever the current alpha is. For example, 0.1 s into a 0.5
			// s fade gives 0.8, and the line after the loop sets exactly 0.
			_currentAlpha = 1.0f - (t / _fadeOutTime);
			UpdateVisual();

			yield return null;
		}

		_currentAlpha = 0;
		UpdateVisual();
	}
}
}
