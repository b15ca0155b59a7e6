/*
 * Loads and unloads scenes by name while tracking which loads are still in progress. An unload
 * requested during a load is queued and carried out from the sceneLoaded callback, which is hooked
 * up on the first load request. Unloading deactivates the scene's root objects before starting the
 * asynchronous unload.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace PrideTra
{
    public static class ManagedSceneLoader
    {
        private static List<string> _loading = new List<string>();
        private static List<string> _toUnload = new List<string>();

        private static bool _firstLoad = true;

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if(!string.IsNullOrEmpty(sceneName))
            {
                if(_firstLoad)
                {
                    SceneManager.sceneLoaded += OnSceneLoaded;
                    _firstLoad = false;
                }

                _loading.Add(sceneName);
                return SceneManager.LoadSceneAsync(sceneName, mode);
            }

            // Null or empty names start nothing and return null.
            return null;
        }

        public static void UnloadSceneAsync(string sceneName)
        {
            if (!string.IsNullOrEmpty(sceneName))
            {
                // Each name is queued only once; the scene is then unloaded when OnSceneLoaded
                // sees it.
                if(_loading.Contains(sceneName) && !_toUnload.Contains(sceneName))
                {
                    _toUnload.Add(sceneName);
                    return;
                }

                Scene scene = SceneManager.GetSceneByName(sceneName);
                if (scene.IsValid())
                {
                    // Deactivating first stops the scene's objects right away rather than when the
                    // asynchronous unload finishes.
                    var rootGOs = scene.GetRootGameObjects();
                    foreach (var go in rootGOs)
                    {
                        go.SetActive(false);
                    }

                    SceneManager.UnloadSceneAsync(sceneName);
                }
            }
        }

        private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            var sceneName = scene.name;
            // This callback fires for every loaded scene; names not started here are simply not
            // found in the list.
            _loading.Remove(sceneName);
            if(_toUnload.Contains(sceneName))
            {
                _toUnload.Remove(sceneName);
                UnloadSceneAsync(sceneName);
            }
            
        }
    }
}
