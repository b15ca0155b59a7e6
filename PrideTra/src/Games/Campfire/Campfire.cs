/*
 * Drives a fire whose look grows in steps and flickers every frame. Each BoardHitsFireMessage
 * raises _currentStep, which picks the single active toggling object and gives the four
 * IntensityItem fields a delta of step / NbExercises; then the particles play and FireGrownMessage
 * goes out. Update samples fractal Perlin noise at Time.time and feeds it to those items to set
 * light intensity, light range, a jittered light position and the glow's alpha and scale. Awake
 * must run first, since it caches the child light and its starting position that Update relies on.
 */
using System.Collections.Generic;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.Campfire
{
	public sealed class Campfire : MonoBehaviour
	{
		[Space(10f)]
		[Header("Toggling Objects")]
		[Space(5f)]
		[SerializeField]
		private List<GameObject> _togglingObjects;

		[Space(10f)]
		[Header("Point Light")]
		[Space(5f)]
		[SerializeField]
		private float _positionRange = 0.25f;

		[Space(10f)]
		[Header("Particles")]
		[Space(5f)]
		[SerializeField]
		private ParticleSystem _particleSystem;

		[Space(10f)]
		
		[Header("Glow")]
		[Space(5f)]
		[SerializeField]
		private MeshRenderer _glow;

		[SerializeField]
		private IntensityItem _alphaIntensity;

		[SerializeField]
		private IntensityItem _scaleIntensity;

		[SerializeField]
		private IntensityItem _lightIntensity;

		[SerializeField]
		private IntensityItem _rangeIntensity;

		[Space(10f)]
		[Header("Perlin settings")]
		[Space(5f)]
		[SerializeField]
		private int _octaves = 4;

		[SerializeField, Range(0f, 1f)]
		private float _persistence = 0.75f;

		Light _light;
		Vector3 _globalLightPosition;

		float _currentStep;

		void Awake()
		{
			// Awake and Update use _light without a null check, so a child Light has to be
			// present.
			_light = this.SafeGetChildComponent<Light>(false);
			// The base is captured once and offsets are added to it each frame, so the jitter
			// never accumulates into drift.
			_globalLightPosition = _light.transform.position;
			// At step 0 this hides everything, and UpdateValues then shows the first object and
			// applies delta 0.
			DeactivateAllTogglingObjects();
			UpdateValues();

			MessageSystem.AddListener<BoardHitsFireMessage>(OnBoardHitsFire);
		}

		void Update()
		{
			// Sampling along the x axis, the y axis and the diagonal gives three differing values
			// per frame, each roughly in 0..1.
			float rand1 = OctavePerlin(Time.time, 0f, _octaves, _persistence);
			float rand2 = OctavePerlin(0f, Time.time, _octaves, _persistence);
			float rand3 = OctavePerlin(Time.time, Time.time, _octaves, _persistence);

			_light.intensity = _lightIntensity.Lerp(rand1);
			_light.range = _rangeIntensity.Lerp(rand1);

			// Cos and Sin turn each noise value into an offset in -1..1 per axis.
			Vector3 deltaPosition = new Vector3(
									 Mathf.Cos(2 * Mathf.PI * rand1),
									 Mathf.Sin(2 * Mathf.PI * rand2),
									 Mathf.Sin(2 * Mathf.PI * rand3)
									);

			// The offset is halved after scaling, so with _positionRange 0.25 each axis moves at
			// most ±0.125 from the start point.
			_light.transform.position = _globalLightPosition + deltaPosition * _positionRange * 0.5f;


			if (_glow != null)
			{
				// The colour is read and written back, so only alpha changes; reading .material
				// gives this renderer its own material instance.
				Color lastColor = _glow.material.GetColor("_TintColor");
				lastColor.a = _alphaIntensity.Lerp(rand1);
				_glow.material.SetColor("_TintColor", lastColor);



				_glow.transform.localScale = (_scaleIntensity.Lerp(rand1)) * Vector3.one;
			}
		}

		void OnDestroy()
		{
			MessageSystem.RemoveListener<BoardHitsFireMessage>(OnBoardHitsFire);
		}

		void UpdateValues()
		{
			UpdateTogglingObjects();

			// _currentStep is a float, so this divides without truncation: step 2 of 5 gives 0.4.
			float delta = _currentStep / CampfireController.NbExercises;
			_lightIntensity.SetDelta(delta);
			_alphaIntensity.SetDelta(delta);
			_scaleIntensity.SetDelta(delta);
			_rangeIntensity.SetDelta(delta);
		}

		void UpdateTogglingObjects()
		{
			// Past the end of the list the last shown object stays on; with 4 objects, steps 4 and
			// up change nothing here.
			if (_currentStep < _togglingObjects.Count)
			{
				DeactivateAllTogglingObjects();
				_togglingObjects[(int)_currentStep].SetActive(true);
			}
		}

		void DeactivateAllTogglingObjects()
		{
			foreach (GameObject obj in _togglingObjects)
			{
				obj.SetActive(false);
			}
		}

		void OnBoardHitsFire(BoardHitsFireMessage message, object sender)
		{
			// The step and values are updated before FireGrownMessage is sent, so the new look is
			// in place when the controller moves on.
			_currentStep++;
			UpdateValues();

			if (_particleSystem != null)
			{
				_particleSystem.Play();
			}
			MessageSystem.BroadCastToOthers(new FireGrownMessage(), this);
		}

		/// <summary>
		/// Octaves are summed at doubling frequency, each weighted by a falling amplitude, and
		/// divided by the amplitude total. With 4 and 0.75 the weights 1, 0.75, 0.5625 and 0.421875
		/// sum to 2.734375, which keeps the result in the noise's own range. _octaves must be at
		/// least 1, because at 0 the result is 0/0, which is NaN.
		/// </summary>
		float OctavePerlin(float x, float y, int octaves, float persistence)
		{
			float total = 0f;
			float frequency = 1f;
			float amplitude = 1f;
			float maxValue = 0f;  // Used for normalizing result to 0.0 - 1.0
			for (int i = 0; i < octaves; i++)
			{
				total += Mathf.PerlinNoise(x * frequency, y * frequency) * amplitude;

				maxValue += amplitude;

				amplitude *= persistence;
				frequency *= 2;
			}

			return total / maxValue;
		}
	}
}
