/*
 * Checks the SoupFest image references outside the game flow. Start runs as a coroutine and waits
 * one frame at a time for the asset bundles. It then reads Data.xml and every texture from the
 * "SoupFest" bundle, and walks each concept of each tag of each combination, looking up every
 * image named.
 */
using System.Collections;
using PrideTra.Helpers;
using UnityEngine;

namespace PrideTra.Games.SoupFest
{
    public class SoupFestImageTester : MonoBehaviour
    {
        private Texture2D[] _images;
        private RenlaLor.SoupFest.SoupFestData _data;

        public IEnumerator Start()
        {
            while (!AssetBundleProvider.IsSuccesfull)
            {
                yield return null;
            }

            var bundleName = "SoupFest";
            var assetBundle = AssetBundleProvider.GetAssetBundle(bundleName);

            if (assetBundle != null)
            {
                var xml = assetBundle.LoadAsset<TextAsset>("Data.xml");
                _data = Helpers.XmlSerializer.DeserializeXml<RenlaLor.SoupFest.SoupFestData>(xml.text);

                _images = assetBundle.LoadAllAssets<Texture2D>();
            }
            else
            {
                // On failure _data stays null, so there is nothing to test.
                Debug.LogFormat("error_{0}_assetbundles_load_failed", bundleName);
                yield break;
            }

            DoTest();
        }

        private void DoTest()
        {
            foreach (var tagCombination in _data.TagCombinations)
            {
                foreach (var tag in tagCombination.Tags)
                {
                    foreach(var concept in tag.Concepts)
                    {
                        // Concepts with a null image name are skipped, and any other name is
                        // looked up exactly as written.
                        if (concept.Image != null)
                        {
                            var image = _images.FindByName(concept.Image);
                        }
                    }
                }
            }
        }
    }
}
