/*
 * A Unity component whose Start coroutine fills _data and _images from the moletunnel bundle,
 * which DoTest then reads, so DoTest runs only after a successful load.
 */
using PrideTra.Helpers;
using RenlaLor.MoleTunnel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PrideTra.Games.MoleTunnel
{
    /// <summary>
    /// Waits for the bundles to load, then looks up every subject image named in the data.
    /// </summary>
    public class MoleTunnelImageTester : MonoBehaviour
    {
        private Texture2D[] _images;
        private MoleTunnelData _data;

        /// <summary>
        /// Unity runs an IEnumerator Start as a coroutine, so waiting here does not block the
        /// frame.
        /// </summary>
        public IEnumerator Start()
        {
            // Polls once per frame until the asset bundles have loaded.
            while(!AssetBundleProvider.IsSuccesfull)
            {
                yield return null;
            }

            string bundleName = "moletunnel";
            AssetBundle assetBundle = AssetBundleProvider.GetAssetBundle(bundleName);
            if(assetBundle != null)
            {
                // The bundle's textures are loaded with the parsed XML so DoTest can match image
                // names against them.
                var serializedData = assetBundle.LoadAsset<TextAsset>("Data.xml").text;
                _data = XmlSerializer.DeserializeXml<MoleTunnelData>(serializedData);
                _images = assetBundle.LoadAllAssets<Texture2D>();
            }
            else
            {
                Debug.LogFormat("error_{0}_assetbundles_load_failed", bundleName);
                // A missing bundle ends the coroutine before DoTest, leaving both fields null.
                yield break;
            }

            DoTest();
        }

        private void DoTest()
        {
            foreach(var exercise in _data.Exercises)
            {
                // Only null names are skipped; an empty name is still looked up.
                if(exercise.SubjectImage != null)
                {
                   var image = _images.FindByName(exercise.SubjectImage);
                }
            }
        }
    }
}
