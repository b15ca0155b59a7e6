/*
 * Waits until AssetBundleProvider reports success, then loads the campfire bundle's Data.xml and
 * all of its textures. It looks up every correct and wrong answer image by name. The lookup
 * results are discarded.
 */
using System.Collections;
using System.Collections.Generic;
using PrideTra.Helpers;
using UnityEngine;

namespace PrideTra.Games.Campfire
{
	public class CampfireImageTester : MonoBehaviour
	{

		Texture2D[] _images;
		RenlaLor.Campfire.CampfireData _data;

		// Use this for initialization
		public IEnumerator Start ()
		{
			// Unity runs an IEnumerator Start as a coroutine, so this waits one frame per pass.
			while(!AssetBundleProvider.IsSuccesfull)
			{
				yield return null;
			}

			string bundleName = "campfire";
			AssetBundle bundle = AssetBundleProvider.GetAssetBundle (bundleName);

			if (bundle != null)
			{
				string text = bundle.LoadAsset<TextAsset> ("Data.xml").text;
				_data = XmlSerializer.DeserializeXml<RenlaLor.Campfire.CampfireData> (text);

				_images = bundle.LoadAllAssets<Texture2D> ();
			}
			else
			{
				// A missing bundle is logged and ends the coroutine before DoTest.
				Debug.LogFormat ("error_{0}_assetbundles_load_failed", bundleName);
				yield break;
			}

			DoTest ();
		}

		void DoTest ()
		{
			foreach (var exercise in _data.Exercises)
			{
				foreach (var correctAnswer in exercise.CorrectAnswers)
				{
					Texture2D tex = _images.FindByName (correctAnswer.Image);
				}

				// As in the provider, a missing WrongAnswers list counts as empty.
				foreach (var wrongAnswer in exercise.WrongAnswers ?? new List<RenlaLor.Campfire.Answer> ())
				{
					Texture2D tex = _images.FindByName (wrongAnswer.Image);
				}
			}
		}
	}
}
