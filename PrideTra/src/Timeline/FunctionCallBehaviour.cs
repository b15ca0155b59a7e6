using System;
using UnityEngine;
using UnityEngine.Playables;

namespace PrideTra.Timeline
{
	/// <summary>
	/// A behaviour that is attached to a playable.
	/// </summary>
	[Serializable]
	public class FunctionCallBehaviour : PlayableBehaviour
	{
		public string method;

		/// <summary>
		/// Set once the clip's action is triggered, so it fires once per behaviour.
		/// </summary>
		public bool DidFire
		{
			get; set;
		}

		public double CustomClipStart
		{
			get; set;
		}
	}
}
