/*
 * Hides a decoration at Start. When Appear finds that today falls in its month and day range, the
 * decoration is revealed after a random delay with a scale pop driven by PopupCurve. Hide shrinks
 * it and hides it again. Visibility is switched through the object's own Renderer, its child
 * objects and its FrameHandler components together, and _scale keeps the starting scale for Hide
 * to restore.
 */
using System;
using System.Collections;
using PrideTra.Timeline;
using UnityEngine;

namespace PrideTra
{
	/// <summary>
	/// Displays a month decoration when its month is current
	/// </summary>
	public class MonthDecoration : MonoBehaviour
	{
		[SerializeField]
		[Range(1, 31)]
		public int MinDay = 1;
		[SerializeField]
		[Range(1, 31)]
		public int MaxDay = 31;

		[SerializeField]
		public YearCircleMonth Month;

		[Space(20)]
		[SerializeField]
		public float MinAppearDelay;
		[SerializeField]
		public float MaxAppearDelay = 3f;

		[SerializeField]
		public float PopupTime = 1f;
		[SerializeField]
		public AdditiveTransformation PopupCurve;

		[Space(20)]
		[SerializeField]
		bool _appearOnAwake;

		Renderer _renderer;
		Vector3 _scale;

		/// <summary>
		/// Keeps both ranges ordered in the editor. For example, MinDay 10 with MaxDay 5 becomes
		/// MaxDay 10.
		/// </summary>
		void OnValidate()
		{
			if(MaxAppearDelay < MinAppearDelay)
				MaxAppearDelay = MinAppearDelay;

			if (MaxDay < MinDay)
				MaxDay = MinDay;
		}

		void Start()
		{
			_scale = transform.localScale;
			_renderer = GetComponent<Renderer>();
			if (_renderer != null)
				_renderer.enabled = false;

			// The list includes this object's own Transform, which is skipped so the root stays
			// active and can run the appear coroutine later.
			foreach (var child in GetComponentsInChildren<Transform>())
			{
				if (child.gameObject != gameObject)
					child.gameObject.SetActive(false);
			}

			foreach (var frameHandler in GetComponentsInChildren<FrameHandler>(includeInactive: true))
			{
				frameHandler.enabled = false;
			}

			if (_appearOnAwake)
				Appear();
		}

		/// <summary>
		/// Enables the month graphics if the decoration is for the current month
		/// </summary>
		public void Appear()
		{
			var currentDayOfMonth = DateTime.Now.Day;
			// The day check uses the local clock. With MinDay 1 and MaxDay 31, any day of the
			// matching month passes.
			if (Month == YearCircle.GetCurrentMonth()  && currentDayOfMonth >= MinDay && currentDayOfMonth <= MaxDay)
			{
				gameObject.SetActive(true);
				StartCoroutine(DoAppear());
			}
		}

		/// <summary>
		/// Calculates a random, and appears the decoration in that amount of time
		/// </summary>
		IEnumerator DoAppear()
		{
			var randDelay = UnityEngine.Random.Range(MinAppearDelay, MaxAppearDelay);
			var timePassed = 0f;

			var initialScale = transform.localScale;
			
			// The delay counts scaled time, so a timeScale of zero also holds the delay.
			while (timePassed < randDelay)
			{
				timePassed += Time.deltaTime;
				yield return null;
			}

			if (_renderer != null)
				_renderer.enabled = true;

			foreach (var child in GetComponentsInChildren<Transform>(includeInactive: true))
			{
				if (child.gameObject != gameObject)
					child.gameObject.SetActive(true);
			}

			foreach (var frameHandler in GetComponentsInChildren<FrameHandler>(includeInactive: true))
			{
				frameHandler.enabled = true;
			}

			timePassed = 0f;
			while (timePassed < PopupTime)
			{
				timePassed += Time.deltaTime;
				var fraction = timePassed / PopupTime;
				// On the last frame the fraction can exceed 1 and is passed to the curve as it is.
				// The assignment after the loop then sets the exact starting scale.
				transform.localScale = initialScale * PopupCurve.Evaluate(fraction);
				yield return null;
			}

			transform.localScale = initialScale;
		}

		/// <summary>
		/// Hides the month graphics
		/// </summary>
		public void Hide()
		{
			// Stopping coroutines first cancels a pending or running appearance, so it cannot show
			// the decoration again after the hide.
			StopAllCoroutines();
			StartCoroutine(DoHide());
		}

		/// <summary>
		/// Shrinks the decoration and then hides it
		/// </summary>
		IEnumerator DoHide()
		{
			var timePassed = 0f;
			var initialScale = transform.localScale;
			while (timePassed < PopupTime)
			{
				timePassed += Time.deltaTime;
				var fraction = 1 - timePassed / PopupTime;
				transform.localScale = initialScale * PopupCurve.Evaluate(fraction);
				yield return null;
			}

			if (_renderer != null)
				_renderer.enabled = false;

			foreach (var frameHandler in GetComponentsInChildren<FrameHandler>())
			{
				frameHandler.enabled = false;
			}

			foreach (var child in GetComponentsInChildren<Transform>())
			{
				if (child.gameObject != gameObject)
					child.gameObject.SetActive(false);
			}
			// Restores the scale from Start rather than the scale when hiding began, so a hide
			// that interrupts a pop still ends at full size.
			transform.localScale = _scale;
		}
	}
}
