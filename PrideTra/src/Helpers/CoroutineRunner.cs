using System.Collections;
using UnityEngine;

namespace PrideTra.Helpers
{
    /// <summary>
    /// Global routines run on the persistent singleton. Scene routines run on a plain object that a
    /// scene unload destroys.
    /// </summary>
    public class CoroutineRunner : MonoSingleton<CoroutineRunner>
    {
        private static SceneCoroutineRunner sceneCoroutineRunner = null;

        public static Coroutine StartGlobalRoutine(IEnumerator routine)
        {
            return Instance.StartCoroutine(routine);
        }
        public static Coroutine StartSceneRoutine(IEnumerator routine)
        {
            if (sceneCoroutineRunner == null)
            {
                // Created lazily. After a scene unload the destroyed object compares equal to
                // null, so a new one is made.
                sceneCoroutineRunner = new GameObject("_SceneCoroutineRunner")
                    .AddComponent<SceneCoroutineRunner>();
            }

            return sceneCoroutineRunner.StartCoroutine(routine);
        }

        /// <summary>
        /// Null routines are ignored. The stop is issued on the global singleton and on the scene
        /// runner, so a routine of either kind stops.
        /// </summary>
        public static void StopRoutine(Coroutine routine)
        {
            if (routine != null && Instance != null)
            {
                Instance.StopCoroutine(routine);
            }
            if (routine != null && sceneCoroutineRunner != null)
            {
                sceneCoroutineRunner.StopCoroutine(routine);
            }
        }
    }
}
