// Stand-in for the Unity engine: scenes by name, loaded Single or Additive on a later frame.
// No scene content exists here: a loaded scene starts empty and holds the objects created while it is active.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Requested loads and unloads wait in Pending until Progress runs them in request order. Any
    /// name can be loaded and is given a build index, unlike Unity, which refuses a scene missing
    /// from the build settings.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly SceneData Data;

        internal Scene(SceneData data) => Data = data;

        public string name => Data?.Name;

        public int buildIndex => Data?.BuildIndex ?? -1;

        public bool IsValid() => Data != null;

        public GameObject[] GetRootGameObjects()
        {
            SceneData data = Data;
            return Player.AllGameObjects().Where(go => go.Scene.Data == data && go.transform.parent == null).ToArray();
        }
    }

    internal sealed class SceneData
    {
        public string Name;
        public int BuildIndex;
    }

    public static class SceneManager
    {
        static readonly List<SceneData> Loaded = new List<SceneData>();
        static readonly List<string> BuildScenes = new List<string>();
        static readonly List<(AsyncOperation op, System.Action apply)> Pending = new List<(AsyncOperation, System.Action)>();
        static SceneData _active;

        internal static readonly Scene DontDestroyOnLoadScene = new Scene(new SceneData { Name = "DontDestroyOnLoad", BuildIndex = -1 });

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(_active);

        public static Scene GetSceneByName(string name) => new Scene(Loaded.FirstOrDefault(s => s.Name == name));

        /// <summary>Scenes get their build index in the order they are first named; the boot scene is 0.</summary>
        internal static int BuildIndexOf(string name)
        {
            if (!BuildScenes.Contains(name))
                BuildScenes.Add(name);
            return BuildScenes.IndexOf(name);
        }

        internal static void LoadBootScene(string name) => Apply(name, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Pending.Add((op, () => Apply(sceneName, mode)));
            return op;
        }

        /// <summary>
        /// Here the last loaded scene can be unloaded, which leaves no active scene, while Unity
        /// refuses to unload its last loaded scene.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneData data = Loaded.FirstOrDefault(s => s.Name == sceneName);
            if (data == null)
                return null;
            var op = new AsyncOperation();
            Pending.Add((op, () => Unload(data)));
            return op;
        }

        /// <summary>Completes, on this frame, the loads and unloads asked for before it.</summary>
        internal static void Progress()
        {
            foreach (var (op, apply) in Pending.ToList())
            {
                Pending.Remove((op, apply));
                apply();
                op.Complete();
            }
        }

        static void Apply(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (SceneData old in Loaded.ToList())
                    Unload(old);
            var data = new SceneData { Name = name, BuildIndex = BuildIndexOf(name) };
            Loaded.Add(data);
            if (mode == LoadSceneMode.Single || _active == null)
                _active = data;
            Debug.Log($"Scene loaded: {name} ({mode})");
            sceneLoaded?.Invoke(new Scene(data), mode);
        }

        static void Unload(SceneData data)
        {
            foreach (GameObject go in new Scene(data).GetRootGameObjects())
                Player.DestroyNow(go);
            Loaded.Remove(data);
            if (_active == data)
                _active = Loaded.FirstOrDefault();
        }
    }
}
