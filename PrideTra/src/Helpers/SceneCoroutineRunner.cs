/*
 * Hosts coroutines tied to the scene; its static StartRoutine forwards to
 * CoroutineRunner.StartSceneRoutine, which creates this component lazily.
 */
using System.Collections;
using UnityEngine;

namespace PrideTra.Helpers
{
    public class SceneCoroutineRunner : MonoBehaviour
    {
        public static Coroutine StartRoutine(IEnumerator routine)
        {
            return CoroutineRunner.StartSceneRoutine(routine);
        }
    }
}
