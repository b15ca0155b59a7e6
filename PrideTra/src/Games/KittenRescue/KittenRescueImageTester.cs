/*
 * Start is a coroutine that waits each frame until AssetBundleProvider reports success, then loads
 * the "kittenrescue" bundle. It deserializes Data.xml into KittenRescueData, loads every
 * Texture2D, and then looks up each exercise's question image by its text. If the bundle is
 * missing it logs a formatted key and stops before DoTest.
 */
using PrideTra.Helpers;
using RenlaLor.KittenRescue;
using System.Collections;
using UnityEngine;

namespace PrideTra.Games.KittenRescue
{
    public class KittenRescueImageTester : MonoBehaviour
    {
        private Texture2D[] _images;
        private KittenRescueData _data;

        public IEnumerator Start()
        {
            // Keeps yielding for as long as IsSuccesfull stays false.
            while (!AssetBundleProvider.IsSuccesfull)
            {
                yield return null;
            }

            string bundleName = "kittenrescue";
            AssetBundle assetBundle = AssetBundleProvider.GetAssetBundle(bundleName);

            if (assetBundle != null)
            {
                string rawData = assetBundle.LoadAsset<TextAsset>("Data.xml").text;
                _data = XmlSerializer.DeserializeXml<KittenRescueData>(rawData);
                _images = assetBundle.LoadAllAssets<Texture2D>();
            }
            else
            {
                Debug.LogFormat("error_{0}_assetbundles_load_failed", bundleName);
                yield break;
            }

            DoTest();
        }

        private void DoTest()
        {
            foreach (var exercise in _data.Exercises)
            {
                // Same text-to-texture lookup that the provider uses to build questions.
                Texture2D question = _images.FindByName(exercise.Question.text);
            }
        }
    }
}
