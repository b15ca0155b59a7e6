/*
 * Picks the skybox material and ambient light for the current month at scene start, by scanning
 * the serialized settings for entries whose month matches YearCircle.GetCurrentMonth.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrideTra
{
	public sealed class AdaptableSky : MonoBehaviour
	{
		[SerializeField]
		List<AdaptableSkySetting> _settings;

		void Awake()
		{
			// Every matching entry is applied in list order, so if two settings share a month the
			// later one wins. With no match, the scene's render settings stay as they were.
			foreach (var setting in _settings)
			{
				if (setting.Month == YearCircle.GetCurrentMonth())
				{
					RenderSettings.skybox = setting.Material;
					RenderSettings.ambientLight = setting.AmbientColor;
				}
			}
		}
	}

	[Serializable]
	public sealed class AdaptableSkySetting
	{
		[SerializeField]
		YearCircleMonth _month;

		public YearCircleMonth Month { get { return _month; } }

		[SerializeField]
		Material _material;

		public Material Material { get { return _material; } }

		[SerializeField]
		Color _ambientColor = Color.black;

		public Color AmbientColor { get { return _ambientColor; } }
	}
}
