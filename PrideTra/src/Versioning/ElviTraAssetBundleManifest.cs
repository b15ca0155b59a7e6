/*
 * Keeps a serializable list of asset bundle names with their hash strings. SetData inserts or
 * replaces an entry by name, and GetData looks one up by name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrideTra.Versioning
{
    [System.Serializable]
    public class ElviTraAssetBundleManifest
    {
        public List<BundleData> bundles = new List<BundleData>();

        public void SetData(BundleData data)
        {
            // Names act as keys, so an entry with the same name is overwritten in place. The list
            // holds one entry per name as long as it is changed only through SetData.
            var i = GetIndexAssetBundle(data.Name);
            if (i < 0)
            {
                bundles.Add(data);
            }
            else
            {
                bundles[i] = data;
            }
        }

        public BundleData GetData(string assetBundleName)
        {
            var index = GetIndexAssetBundle(assetBundleName);
            if (index >= 0)
            {
                return bundles[index];
            }
            // An unknown name returns a default struct whose Name and Hash are null.
            return default;
        }

        private int GetIndexAssetBundle(string assetBundleName)
        {
            return bundles.FindIndex(assetBundleData => assetBundleData.Name == assetBundleName);
        }
    }
    [System.Serializable]
    public struct BundleData
    {
        public string Name;
        public string Hash;

        public BundleData(string name, Hash128 hash)
        {
            Name = name;
            Hash = hash.ToString();
        }

        public static bool IsSameAssetbundle(BundleData data1, BundleData data2)
        {
            // Compares only the hashes, so two entries with different names but equal hash strings
            // count as the same.
            return data1.Hash == data2.Hash;
        }
    } 
}
