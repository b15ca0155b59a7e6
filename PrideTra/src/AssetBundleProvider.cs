/*
 * Keeps a local cache of asset bundles in step with a server manifest and loads the cached bundles
 * into memory so they can be fetched by name. LoadAllAssetBundles is the coroutine that runs the
 * whole sequence. It fetches the online manifest and downloads each bundle whose local entry or
 * file differs. It then writes those downloads and the online manifest to disk, loads every bundle
 * in the local manifest asynchronously and retries the loads that failed. Static flags shared by
 * these steps record a missing network, a failed download and bundles that did not load.
 * IsSuccesfull turns true only after the full sequence, and bundles that did not load have their
 * files deleted so a later run counts them as out of date.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PrideTra.Messages;
using PrideTra.Versioning;
using UnityEngine;
using UnityEngine.Networking;
using Debug = UnityEngine.Debug;

namespace PrideTra
{
    /// <summary>
    /// Stores and handles the asset bundles.
    /// </summary>
    public static class AssetBundleProvider
    {
        /// <summary>
        /// Used both as the last segment of the server URL and as the file name of the cached
        /// manifest inside the locale's bundle folder.
        /// </summary>
        public static readonly string ManifestFileName = "manifest";
        /// <summary>
        /// Maximum number of passes DoRetryLoadingFailedBundles makes over bundles whose load
        /// finished without a bundle.
        /// </summary>
        private const int _maxLoadLocalBundlesRetryAttempts = 3;

        /// <summary>
        /// Cleared together with the online manifest when its download is skipped or fails;
        /// DoDownloadOnlineBundles then downloads nothing.
        /// </summary>
        private static bool _hasInternet = true;

        /// <summary>
        /// Set once any bundle listed in the local manifest is missing after loading, or when
        /// neither manifest is available or a download failed without one; IsSuccesfull then
        /// stays false.
        /// </summary>
        private static bool _failed;
        /// <summary>
        /// Set only as the last step of LoadAllAssetBundles, so IsSuccesfull is false while loading
        /// is in progress.
        /// </summary>
        private static bool _isDone;
        /// <summary>
        /// Set when the online manifest or any single bundle could not be fetched; while set, no
        /// download is written to disk and the local manifest is left unchanged.
        /// </summary>
        private static bool _downloadFailed;

        /// <summary>
        /// The file on the device previously containing the list of AssetBundles and their hashes.
        /// </summary>
        private static ElviTraAssetBundleManifest _localManifestFile;
        /// <summary>
        /// The file on the server containing the current list of AssetBundles and their hashes.
        /// </summary>
        private static ElviTraAssetBundleManifest _onlineManifestFile;

        /// <summary>
        /// Bundle name as key, loaded bundle.
        /// </summary>
        private static Dictionary<string, AssetBundle> _assetBundles = new Dictionary<string, AssetBundle>();

        /// <summary>
        /// Bundle data as key, raw bundle data.
        /// </summary>
        private static Dictionary<BundleData, byte[]> _downloadedBundles = new Dictionary<BundleData, byte[]>();

        /// <summary>
        /// List of failed bundles.
        /// </summary>
        private static HashSet<string> _retryLoadBundles = new HashSet<string>();

        /// <summary>
        /// True if all AssetBundles are loaded, false otherwise.
        /// </summary>
        public static bool IsSuccesfull => _isDone && !_failed;

        /// <summary>
        /// The path on the device where the AssetBundles are saved.
        /// </summary>
        private static string CachePath => $"{Application.persistentDataPath}/Bundle_Data";

        /// <summary>
        /// The path on the server where the AssetBundles are saved.
        /// </summary>
        public static string ServerPath => $"{ElviTraSettings.AWSBucketAdress}/{VersionInfo.Platform}/{ElviTraSettings.Loca}";

        /// <summary>
        /// Path to the folder on the local device containing the assetbundles.
        /// </summary>
        private static string AssetBundlePath => Path.Combine(CachePath, ElviTraSettings.Loca);

        /// <summary>
        /// Full path the manifest file on the local device containing the assetbundle data.
        /// </summary>
        private static string LocalManifestFilePath => Path.Combine(AssetBundlePath, ManifestFileName);

        /// <summary>
        /// The local manifest file containing the data for the local AssetBundles on the device.
        /// </summary>
        private static ElviTraAssetBundleManifest LocalManifestFile
        {
            get
            {
                // The manifest is read from disk once and cached; later calls return the same
                // object until DoOverwriteLocalBundlesWithDownloads replaces it with the online
                // one.
                if (_localManifestFile == null)
                {
                    if (File.Exists(LocalManifestFilePath))
                    {
                        try
                        {
                            _localManifestFile =
                                JsonUtility.FromJson<ElviTraAssetBundleManifest>(File.ReadAllText(LocalManifestFilePath));
                            Debug.Log($"Local manifest correctly parsed");
                        }
                        catch (Exception e)
                        {
                            Debug.LogErrorFormat("Caught exception while fetching local manifest file:\n{0}", e.Message);
                            _localManifestFile = null;
                        }
                    }

                    // A missing or unreadable file falls back to an empty manifest, so the getter
                    // never returns null, and the error is logged once while that object stays
                    // cached.
                    if (_localManifestFile == null)
                    {
                        _localManifestFile = new ElviTraAssetBundleManifest();
                        Debug.LogError("Local manifest missing");
                    }
                }

                return _localManifestFile;
            }
        }

        /// <summary>
        /// Gets the asset bundle.
        /// </summary>
        /// <returns>The asset bundle.</returns>
        /// <param name="assetbundleName">Assetbundle name.</param>
        public static AssetBundle GetAssetBundle(string assetbundleName)
        {
            // Keys are compared in lower case, e.g. a request for "copyAudio" looks up
            // "copyaudio".
            assetbundleName = assetbundleName.ToLower();
            if (_assetBundles.ContainsKey(assetbundleName))
                return _assetBundles[assetbundleName];

            // Also reached before LoadAllAssetBundles has loaded the bundle, and for any bundle
            // that failed every load attempt.
            Debug.LogErrorFormat("The assetbundle {0} could not be found.", assetbundleName);
            return null;
        }

        /// <summary>
        /// Loads all asset bundles.
        /// </summary>
        public static IEnumerator LoadAllAssetBundles(LoadingProgress loadingProgressObj, float maxNormalizedProgress)
        {
            yield return loadingProgressObj.UpdateProgress("Paden aan het leggen.");
            Debug.Log("Started Loading Asset Bundles!");
            // Every float passed to UpdateProgress is an increment, and in one run they add up to
            // maxNormalizedProgress: 0.05 after the manifest, 0.3 for checking and downloading
            // bundles, 0.1 for writing them (one 0.4 instead when neither manifest exists), 0.5
            // for loading and 0.05 at the end.
            maxNormalizedProgress = Mathf.Clamp(maxNormalizedProgress, 0f, 1f);
            _hasInternet = true;
            // Shared state is reset so a repeated call starts clean; internet is assumed until the
            // manifest download shows otherwise.
            _failed = _isDone = _downloadFailed = false;

            // Bundles from a previous run are unloaded first, and GetAssetBundle returns null for
            // every name until the load step below refills the dictionary.
            UnloadAndClearAllBundles();

            // Check if local manifest exists. Will not be not downloaded when it does not exist.
            var localManifestExists = File.Exists(LocalManifestFilePath);
            yield return loadingProgressObj.UpdateProgress("Bomen aan het planten.");
            // On success this leaves _onlineManifestFile set; otherwise it leaves it null, with
            // _hasInternet cleared and _downloadFailed set.
            yield return DoDownloadOnlineManifestFile();
            yield return loadingProgressObj.UpdateProgress(0.05f * maxNormalizedProgress);

            // localManifestExists is read before this step because the step may write a new
            // manifest file; it decides whether a failed download leaves nothing to load.
            yield return DoDownloadOnlineBundles(localManifestExists, loadingProgressObj, maxNormalizedProgress);

            // Loads manifest from disk (updated if this local one has been updated with the online one).
            var localAssetBundles = LocalManifestFile.bundles;
            // Per-bundle share of the 0.5 loading phase, e.g. 4 local bundles give 0.125; the
            // tracker multiplies it back by the number of started requests. With no bundles the
            // whole 0.5 is reported here at once.
            var localAssetBundlesProgressIncrement = localAssetBundles.Count > 0 ? 0.5f / localAssetBundles.Count : 0;
            if (localAssetBundlesProgressIncrement == 0)
            {
                yield return loadingProgressObj.UpdateProgress(0.5f * maxNormalizedProgress);
            }

            // Start loading local asset bundles, trigger load failed listeners when failed.
            var createRequests = StartLoadingLocalBundles(localAssetBundles);
            yield return loadingProgressObj.UpdateProgress("Plein aan het versieren.");

            // Returns once every started request has completed, by which time each completion
            // callback has put its bundle into _assetBundles or its name into _retryLoadBundles.
            yield return DoTrackBundlesAsyncLoadingProgress(loadingProgressObj, maxNormalizedProgress,
                localAssetBundlesProgressIncrement, createRequests);

            // After initial loading iteration try reloading failed bundles for set maximum retry attempts.
            yield return DoRetryLoadingFailedBundles();

            Debug.Log("Finished Loading Local Asset Bundles!");
            yield return loadingProgressObj.UpdateProgress("Figuren aan het uitknippen.");

            // Each manifest bundle that is still not loaded sets _failed and has its file deleted,
            // so a later run finds it missing from the device and downloads it again if the online
            // manifest lists it.
            VerifyLoadedBundles().ForEach(DeleteExistingBundleFromDevice);
            if (_failed)
            {
                MessageSystem.BroadCastToAll(new FatalErrorMessage(Loca.TextLocalization.Get("error_assetbundles_load_failed")));
            }
            yield return loadingProgressObj.UpdateProgress(0.05f * maxNormalizedProgress);

            Debug.Log("Loaded All Assetbundles");
            // Set last, so IsSuccesfull only becomes true after verification has run.
            _isDone = true;

            // ---------Start SubFunctions---------
            void UnloadAndClearAllBundles()
            {
                // Unload(true) also destroys every object already loaded from the bundle.
                foreach (var bundle in _assetBundles)
                {
                    bundle.Value.Unload(true);
                }

                _assetBundles.Clear();
            }
        }

        /// <summary>
        /// Polls the requests once per frame and reports the rise in their average progress.
        /// incrementFactor is a per-bundle share, so multiplying by the request count gives the
        /// whole phase. E.g. with factor 0.125, 4 requests and maxNormalizedProgress 0.8, the
        /// average rising from 0.25 to 0.5 reports 0.25 × 0.125 × 4 × 0.8 = 0.1. An empty list
        /// returns at once.
        /// </summary>
        private static IEnumerator
            DoTrackBundlesAsyncLoadingProgress(LoadingProgress loadingProgressObj, float maxNormalizedProgress,
                float incrementFactor, List<AssetBundleCreateRequest> createRequests)
        {
            if (createRequests.Count > 0)
            {
                var allLocalBundlesLoaded = false;
                var previousProgress = 0f;
                while (!allLocalBundlesLoaded)
                {
                    var progress = 0f;
                    allLocalBundlesLoaded = true;
                    foreach (var request in createRequests)
                    {
                        progress += request.progress;
                        if (!request.isDone)
                        {
                            allLocalBundlesLoaded = false;
                        }
                    }

                    progress /= createRequests.Count;

                    // A frame without progress yields null instead of reporting a zero increment;
                    // the loop ends on the pass that finds every request done.
                    if (progress > previousProgress)
                    {
                        var increment = (progress - previousProgress) * incrementFactor * createRequests.Count *
                                        maxNormalizedProgress;
                        yield return loadingProgressObj.UpdateProgress(increment);
                        previousProgress = progress;
                    }
                    else
                    {
                        yield return null;
                    }
                }
            }
        }

        /// <summary>
        /// Names whose file is missing or whose request could not start are only logged; they never
        /// reach the retry set and are later caught by VerifyLoadedBundles.
        /// </summary>
        private static List<AssetBundleCreateRequest> StartLoadingLocalBundles(List<BundleData> localAssetBundles)
        {
            var createRequests = new List<AssetBundleCreateRequest>();
            foreach (var bundle in localAssetBundles)
            {
                if (LoadLocalAssetBundle(bundle.Name, out var result))
                {
                    createRequests.Add(result);
                }
                else
                {
                    Debug.LogError($"Failed to start loading local asset bundle: {bundle.Name}");
                }
            }

            return createRequests;
        }

        /// <summary>
        /// Each pass starts a new request for every name in the retry set, then waits a frame at a
        /// time until all requests in the list are done, including those kept from earlier passes.
        /// Successful callbacks remove names from the set, so the loop stops once the set is empty,
        /// or otherwise after three passes.
        /// </summary>
        private static IEnumerator DoRetryLoadingFailedBundles()
        {
            Debug.Log($"Failed Load Requests: {_retryLoadBundles.Count}");
            var createRequests = new List<AssetBundleCreateRequest>();
            var loadLocalRetryAttempts = 0;
            while (_retryLoadBundles.Count > 0 && loadLocalRetryAttempts < _maxLoadLocalBundlesRetryAttempts)
            {
                foreach (var bundleName in _retryLoadBundles)
                {
                    if (LoadLocalAssetBundle(bundleName, out var result))
                    {
                        createRequests.Add(result);
                    }
                    else
                    {
                        Debug.LogError($"Failed to start retry attempt loading local asset bundle: {bundleName}");
                    }
                }

                var isDone = false;
                while (!isDone)
                {
                    isDone = !createRequests.Any(req => !req.isDone);
                    yield return null;
                }

                loadLocalRetryAttempts++;
                yield return null;
            }
        }

        /// <summary>
        /// Returns the names of local manifest bundles missing from _assetBundles and sets _failed
        /// for each; an empty manifest yields an empty list and leaves _failed unchanged.
        /// </summary>
        private static List<string> VerifyLoadedBundles()
        {
            var deleteList = new List<string>();
            foreach (var bundleData in LocalManifestFile.bundles)
            {
                if (!_assetBundles.ContainsKey(bundleData.Name))
                {
                    Debug.LogErrorFormat("AssetBundle {0} failed to load", bundleData.Name);
                    deleteList.Add(bundleData.Name);
                    _failed = true;
                }
            }
            return deleteList;
        }

        private static bool AssetBundleExistsOnDevice(string assetBundleName)
        {
            return File.Exists(Path.Combine(AssetBundlePath, assetBundleName));
        }

        private static void DeleteExistingBundleFromDevice(string assetBundleName)
        {
            var fullPath = Path.Combine(AssetBundlePath, assetBundleName);
            // A bundle that was never written to disk has no file, so its absence is only a
            // warning.
            if (File.Exists(fullPath))
            {
                File.Delete(fullPath);
            }
            else
            {
                Debug.LogWarning($"Cannot delete asset bundle that does not exist from device: {assetBundleName}");
            }
        }

        /// <summary>
        /// Downloads the asset bundles from the cloud and saves them in the local folder.
        /// </summary>
        private static IEnumerator DoDownloadOnlineBundles(bool localManifestExists, LoadingProgress loadingProgressObj,
            float maxNormalizedProgress)
        {
            // With neither manifest there is nothing to load; 0.4 covers the download share (0.3)
            // and the write share (0.1) that this branch skips.
            if (_onlineManifestFile == null && !localManifestExists)
            {
                Debug.LogError($"The local manifest is missing and the online manifest failed to download.");
                _failed = true;
                yield return loadingProgressObj.UpdateProgress(0.4f * maxNormalizedProgress);
            }
            else
            {
                // Only entries judged out of date are downloaded, but every entry advances
                // progress by the same share, e.g. 6 bundles give 0.05 each.
                if (_hasInternet && _onlineManifestFile != null)
                {
                    Debug.Log($"Downloading online bundles if necessary");
                    var increment = _onlineManifestFile.bundles.Count > 0 ? 0.3f / _onlineManifestFile.bundles.Count : 0;
                    if (increment == 0)
                    {
                        yield return loadingProgressObj.UpdateProgress(0.3f * maxNormalizedProgress);
                    }

                    for (var i = 0; i < _onlineManifestFile.bundles.Count; i++)
                    {
                        var assetbundleName = _onlineManifestFile.bundles[i].Name;
                        if (IsLocalAssetBundleOutOfDate(assetbundleName))
                        {
                            yield return loadingProgressObj.UpdateProgress("Muren aan het verven.");
                            // The bytes stay in memory in _downloadedBundles; nothing is written
                            // until every download has been attempted.
                            yield return DoDownloadAssetBundle(_onlineManifestFile.GetData(assetbundleName));
                        }

                        yield return loadingProgressObj.UpdateProgress(increment * maxNormalizedProgress);
                    }
                }
                else
                {
                    // Reached when the online manifest is missing but a local one exists; the
                    // cached bundles are then loaded as they are.
                    yield return loadingProgressObj.UpdateProgress(0.3f * maxNormalizedProgress);
                }

                // Runs even without an online manifest; in that case _downloadFailed is set and it
                // only reports progress.
                yield return DoOverwriteLocalBundlesWithDownloads(loadingProgressObj, maxNormalizedProgress);
                // Without a local manifest a failed download leaves no bundle to load.
                _failed |= _downloadFailed && !localManifestExists;
            }
        }

        /// <summary>
        /// Writes the downloads only when no download failed, so a partial update replaces neither
        /// bundle files nor the local manifest.
        /// </summary>
        private static IEnumerator DoOverwriteLocalBundlesWithDownloads(LoadingProgress loadingProgressObj,
            float maxNormalizedProgress)
        {
            if (!_downloadFailed)
            {
                Directory.CreateDirectory(AssetBundlePath);
                foreach (var download in _downloadedBundles)
                {
                    var bundle = download.Key;
                    Debug.LogFormat("Updating local bundle {0}", bundle.Name);
                    try
                    {
                        var localBundlePath = Path.Combine(AssetBundlePath, bundle.Name);
                        Debug.LogFormat(" - {0}", localBundlePath);
                        // A failed write is only logged; the loop goes on and the online manifest
                        // is still saved below.
                        File.WriteAllBytes(localBundlePath, download.Value);
                    }
                    catch (Exception e)
                    {
                        Debug.LogFormat("Could not update the local Assetbundle cache: {0}{1}", e.Message,
                            e.InnerException);
                    }
                }

                _downloadedBundles.Clear();

                // It seems that after replacing the files the file needs to be recreated for it to be detected.
                _localManifestFile = _onlineManifestFile;
                // LocalManifestFile now returns the online manifest, so this call writes that list
                // to disk and the load step loads the bundles the server lists.
                SaveManifestFile();
            }
            else
            {
                Debug.Log("Download failed or content update disabled, not replacing local exercise cache.");
            }

            // Clearing here as well drops the downloaded bytes when a failure kept them from being
            // written.
            _downloadedBundles.Clear();
            yield return loadingProgressObj.UpdateProgress(0.1f * maxNormalizedProgress);
        }

        /// <summary>
        /// Load a single asset bundle from local disk async using the given id.
        /// </summary>
        /// <returns>Has started loading.</returns>
        private static bool LoadLocalAssetBundle(string assetBundleName, out AssetBundleCreateRequest bundleLoadRequest)
        {
            bundleLoadRequest = null;

            // A bundle already loaded under this name is unloaded with its objects before the new
            // load starts.
            if (_assetBundles.ContainsKey(assetBundleName))
            {
                _assetBundles[assetBundleName].Unload(true);
                _assetBundles.Remove(assetBundleName);
            }

            var localPath = Path.Combine(AssetBundlePath, assetBundleName);

            if (File.Exists(localPath))
            {
                Debug.LogFormat("Loading local assetbundle: {0}", localPath);
                // The load runs asynchronously, and its outcome is handled only by the completion
                // callback below.
                bundleLoadRequest = AssetBundle.LoadFromFileAsync(localPath);
                if (bundleLoadRequest == null)
                {
                    Debug.LogError("Failed to load local assetBundle!");
                    return false;
                }

                // On success the bundle is stored under the manifest name and dropped from the
                // retry set; a load that ends without a bundle adds the name to the set used by
                // DoRetryLoadingFailedBundles.
                bundleLoadRequest.completed += (result) =>
                {
                    if (result is AssetBundleCreateRequest request && request.assetBundle != null)
                    {
                        _retryLoadBundles?.Remove(assetBundleName);
                        _assetBundles[assetBundleName] = request.assetBundle;
                    }
                    else
                    {
                        _retryLoadBundles?.Add(assetBundleName);
                        Debug.LogError("Bundle load request > Failed loading local asset bundle.");
                    }
                };

                // True means only that loading started, not that a bundle was produced.
                return true;
            }

            // A missing file returns false without touching the retry set.
            Debug.LogError($" > Path does not exist.");
            return false;
        }

        /// <summary>
        /// Downloads the online manifest file.
        /// </summary>
        private static IEnumerator DoDownloadOnlineManifestFile()
        {
            // With updates disabled no request is made, and the code falls through to the end.
            // There it clears the online manifest and marks the run as offline, so only cached
            // bundles are used.
            if (!ElviTraSettings.DisableExerciseContentUpdate)
            {
                Debug.Log($"Fetching online manifest");
                var hostedManifestPath = Path.Combine(ServerPath, ManifestFileName);
                Debug.Log($"ServerPath: {ServerPath}");
                Debug.Log($"ManifestFileName: {ManifestFileName}");
                Debug.Log($"hostedManifestPath: {hostedManifestPath}");

                // Tries up to DownloadAttempts times with no delay between attempts; a value of
                // zero or less goes straight to the failure handling below.
                for (var i = 0; i < ElviTraSettings.DownloadAttempts; i++)
                {
                    using (var request = new UnityWebRequest(hostedManifestPath)
                        {downloadHandler = new DownloadHandlerBuffer()})
                    {
                        yield return request.SendWebRequest();

                        if (request.result == UnityWebRequest.Result.ConnectionError ||
                            request.result == UnityWebRequest.Result.ProtocolError)
                        {
                            // Only the last attempt's error is logged as an error; earlier ones
                            // are plain log entries.
                            if (i == ElviTraSettings.DownloadAttempts - 1)
                            {
                                Debug.LogError(request.error);
                            }

                            Debug.LogFormat(" > Attempt {0} error: {1}, retrying...", i, request.error);
                        }
                        else
                        {
                            // A malformed body counts as a failed attempt.
                            try
                            {
                                _onlineManifestFile =
                                    JsonUtility.FromJson<ElviTraAssetBundleManifest>(request.downloadHandler.text);
                            }
                            catch (Exception e)
                            {
                                Debug.LogError(e.Message);
                                continue;
                            }
                            request.downloadHandler.Dispose();
                            // Leaving here skips the failure handling below, so _hasInternet and
                            // _downloadFailed keep the values set by LoadAllAssetBundles.
                            yield break;
                        }
                    }
                }

                Debug.LogWarning($"The online manifest could not be downloaded.");
            }
            else
            {
                Debug.Log("Exercise content update disabled.");
            }

            // Reached when every attempt failed or updates are disabled.
            _onlineManifestFile = null;
            _hasInternet = false;
            _downloadFailed = true;
        }

        /// <summary>
        /// Out of date means no entry in the local manifest, no file on disk, or an entry that
        /// BundleData.IsSameAssetbundle judges different from the online one. The first two cases
        /// return before any comparison, and the method is only called while the online manifest is
        /// present.
        /// </summary>
        private static bool IsLocalAssetBundleOutOfDate(string assetBundleName)
        {
            var checkStartString = $"{assetBundleName} out of date? ";
            if (!LocalManifestFile.bundles.Exists(data => data.Name == assetBundleName))
            {
                Debug.LogFormat("{0} not found in local manifest or local manifest does not exist -> out of date.",
                    checkStartString);
                return true;
            }

            if (!AssetBundleExistsOnDevice(assetBundleName))
            {
                Debug.LogFormat("{0}: bundle not found on device -> out of date.", checkStartString);
                return true;
            }

            var assetBundleFromDisk = LocalManifestFile.GetData(assetBundleName);
            var isOutOfDate =
                !BundleData.IsSameAssetbundle(_onlineManifestFile.GetData(assetBundleName), assetBundleFromDisk);
            Debug.LogFormat("{0} {1}", checkStartString, isOutOfDate ? "Yes." : "No.");

            return isOutOfDate;
        }

        private static IEnumerator DoDownloadAssetBundle(BundleData assetBundleData)
        {
            Debug.LogFormat("Downloading assetbundle {0}", assetBundleData.Name);

            // Each attempt requests the bundle from ServerPath; the first success stores the bytes
            // and ends the coroutine, and running out of attempts sets _downloadFailed.
            for (var i = 0; i < ElviTraSettings.DownloadAttempts; i++)
            {
                var downloadURL = Path.Combine(ServerPath, assetBundleData.Name);
                using (var request = new UnityWebRequest(downloadURL) {downloadHandler = new DownloadHandlerBuffer()})
                {
                    yield return request.SendWebRequest();

                    if (request.result == UnityWebRequest.Result.ConnectionError ||
                        request.result == UnityWebRequest.Result.ProtocolError)
                    {
                        if (i == ElviTraSettings.DownloadAttempts - 1)
                        {
                            Debug.LogError(request.error);
                        }

                        Debug.LogFormat(" > Attempt {0} error: {1}, retrying...", i, request.error);
                    }
                    else
                    {
                        if (request.downloadHandler is DownloadHandlerBuffer downloadHandlerBuffer)
                        {
                            // Indexer assignment, so a second download for the same key replaces
                            // the earlier bytes instead of throwing.
                            _downloadedBundles[assetBundleData] = downloadHandlerBuffer.data;
                            downloadHandlerBuffer.Dispose();
                            yield break;
                        }

                        Debug.LogError("Download hander was missing");
                    }
                }
            }

            Debug.LogErrorFormat("Download for assetbundle {0} failed.", assetBundleData.Name);
            // One failed bundle is enough to keep every downloaded bundle from being written.
            _downloadFailed = true;
        }

        /// <summary>
        /// Creates the folder first; if no manifest is cached yet, reading LocalManifestFile here
        /// parses the file or saves an empty manifest.
        /// </summary>
        private static void SaveManifestFile()
        {
            Directory.CreateDirectory(AssetBundlePath);
            File.WriteAllText(LocalManifestFilePath, JsonUtility.ToJson(LocalManifestFile));
        }
    }
}
