using System.Collections;
using PrideTra.Helpers;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PrideTra.Games.RaftingCrew
{
    /// <summary>
    /// Waits for the asset bundles, loads the exercise data and images, then looks up every image
    /// an answer names.
    /// </summary>
    public class RaftingCrewImageTester : MonoBehaviour
    {
        private Texture2D[] _images;

        private RenlaLor.RaftingCrew.RaftingCrewData _data;
        
        public IEnumerator Start()
        {
            // Polls once per frame until the provider reports success. Nothing here ends the wait
            // early.
            while (!AssetBundleProvider.IsSuccesfull)
            {
                yield return null;
            }
            
            var bundleName = "raftingcrew";

            var bundle = AssetBundleProvider.GetAssetBundle(bundleName);

            if (bundle != null)
            {
                var dataStr = bundle.LoadAsset<TextAsset>("Data.xml").text;

                _data = XmlSerializer.DeserializeXml<RenlaLor.RaftingCrew.RaftingCrewData>(dataStr);
                _images = bundle.LoadAllAssets<Texture2D>();
            }
            else
            {
                Debug.LogFormat("error_{0}_assetbundles_load_failed", bundleName);
                yield break;
            }
            
            DoTest();
        }

        void DoTest()
        {
            foreach (var exercise in _data.Exercises)
            {
                foreach (var answer in exercise.Answers)
                {
                    if (answer.Image != null)
                    {
                        // The lookup result is discarded. Only the side effects of FindByName are
                        // exercised.
                        _images.FindByName(answer.Image);
                    }
                }
            }
        }
    }
}
