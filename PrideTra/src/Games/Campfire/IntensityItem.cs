using System;
using UnityEngine;

namespace PrideTra.Games.Campfire
{
	/// <summary>
	/// One flickering value of the fire (light intensity, range, glow alpha or scale): a band
	/// between a minimum and a maximum that moves from its start band toward its end band as the
	/// fire grows.
	/// </summary>
	[Serializable]
	public struct IntensityItem
	{
		[SerializeField]
		private float _startMin;

		[SerializeField]
		private float _startMax;

		[SerializeField]
		private float _endMin;

		[SerializeField]
		private float _endMax;

		float _min;
		float _max;

		/// <summary>
		/// Places the band by the fraction of the game completed: 0 gives the start band, 1 the
		/// end band.
		/// </summary>
		public void SetDelta(float delta)
		{
			_min = Mathf.Lerp(_startMin, _endMin, delta);
			_max = Mathf.Lerp(_startMax, _endMax, delta);
		}

		/// <summary>
		/// Returns the value at t (the 0..1 flicker noise) inside the current band.
		/// </summary>
		public float Lerp(float t)
		{
			return Mathf.Lerp(_min, _max, t);
		}
	}
}
