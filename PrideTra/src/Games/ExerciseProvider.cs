/*
 * Loads a minigame's asset bundle and builds exercises from it. Both loading paths run
 * FetchBundle, which polls until AssetBundleProvider is ready, then either hands the bundle to a
 * callback or broadcasts a fatal error. LoadData only deserializes the XML data file. LoadContent
 * also fills the image and audio arrays, calls the subclass's ParseData and broadcasts
 * ContentLoadedMessage. GetExercise builds nothing until the subclass reports its content as
 * loaded.
 */
using System.Collections;
using UnityEngine;
using PrideTra.Helpers;
using PrideTra.Messages;
using PrideTra.Loca;

namespace PrideTra.Games
{
    public abstract class ExerciseProvider <DataType, ExerciseType>
    {
        #region Fields
        private readonly string _dataFileName = "Data.xml";
        #endregion
        
        #region Properties
        protected abstract bool IsContentLoaded { get; }
        protected abstract string BundleName { get; }
        
        public bool IsDataLoaded => Data != null;
        protected DataType Data { get; private set; }
        #endregion

        protected Texture2D[] _images = null;
        protected AudioClip[] _audioClips = null;

        #region Methods
        /// <summary>
        /// Initializes _data from the bundled XML file, used by the hub
        /// </summary>
        public void LoadData()
        {
            // Runs as a global routine, whereas LoadContent runs as a scene routine.
            CoroutineRunner.StartGlobalRoutine(FetchBundle(DeserializeData));
        }

        /// <summary>
        /// Deserialize _data from the context of a bundle
        /// </summary>
        private void DeserializeData(AssetBundle bundle)
        {
            string xmlString = bundle.LoadAsset<TextAsset>(_dataFileName).text;
            Data = xmlString.DeserializeXml<DataType>();
        }

        /// <summary>
        /// Loads all data from the minigame bundle
        /// </summary>
        public void LoadContent()
        {
            CoroutineRunner.StartSceneRoutine(FetchBundle(bundle =>
            {
                // Skips reading the XML again when LoadData has already filled Data, so the
                // earlier data is kept.
                if (IsDataLoaded == false)
                {
                    DeserializeData(bundle);    
                }
                
                _images = bundle.LoadAllAssets<Texture2D>();
                _audioClips = bundle.LoadAllAssets<AudioClip>();
                
                ParseData(Data, bundle);
                
                // Broadcast only after ParseData, so listeners see parsed content.
                MessageSystem.BroadCastToAll(new ContentLoadedMessage(), this);
            }));
        }

        protected abstract void ParseData(DataType data, AssetBundle bundle);
        
        private IEnumerator FetchBundle(System.Action<AssetBundle> BundleFetchedCallback)
        {
            // Wait until AssetBundleProvider has initialized its catalogue
            // There's no way to notify when the fetch is completed
            while (AssetBundleProvider.IsSuccesfull == false)
                yield return null;

            AssetBundle bundle = AssetBundleProvider.GetAssetBundle(BundleName);
            if (bundle != null)
            {
                BundleFetchedCallback.Invoke(bundle);
                yield break;
            }

            // Reached only when the bundle is null; the callback never runs, so no
            // ContentLoadedMessage follows.
            MessageSystem.BroadCastToAll( new FatalErrorMessage( TextLocalization.Get($"error_{BundleName}_assetbundles_load_failed") ) );
        }

        /// <returns>A new exercisetype</returns>
        public ExerciseType GetExercise()
        {
            if (IsContentLoaded == false)
            {
                Debug.LogError(string.Format("{0} data requested while not yet loaded", BundleName));
                // Gives null for reference exercise types when content isn't loaded, so callers
                // must check the result.
                return default(ExerciseType);
            }

            return CreateExercise();
        }
        
        protected abstract ExerciseType CreateExercise();
        #endregion
    }
}
