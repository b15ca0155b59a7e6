// Stand-in for the Unity engine: scenes by name, loaded Single or Additive on a later frame.
// No scene content exists here: a loaded scene starts empty and holds the objects created while it is active.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly SceneData Data;

        internal Scene(SceneData data) => Data = data;

        public string name => Data?.Name;

        public int buildIndex => Data?.BuildIndex ?? -1;

        public bool isLoaded => Data != null && Data.Loaded;

        public bool IsValid() => Data != null;

        public int handle => Data?.Handle ?? 0;

        public GameObject[] GetRootGameObjects()
        {
            SceneData data = Data;
            return Player.AllGameObjects().Where(go => go.Scene.Data == data && go.transform.parent == null).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.Data == b.Data;

        public static bool operator !=(Scene a, Scene b) => a.Data != b.Data;

        public override bool Equals(object other) => other is Scene s && s == this;

        public override int GetHashCode() => Data?.Handle ?? 0;
    }

    internal sealed class SceneData
    {
        public string Name;
        public int BuildIndex;
        public int Handle;
        public bool Loaded;
    }

    public static class SceneManager
    {
        static readonly List<SceneData> Loaded = new List<SceneData>();
        static readonly List<string> BuildScenes = new List<string>();
        static readonly List<(AsyncOperation op, System.Action apply)> Pending = new List<(AsyncOperation, System.Action)>();
        static SceneData _active;
        static int _handles;
        internal static float LevelLoadTime;

        internal static readonly Scene DontDestroyOnLoadScene = new Scene(new SceneData { Name = "DontDestroyOnLoad", BuildIndex = -1, Handle = -1, Loaded = true });

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static event UnityAction<Scene> sceneUnloaded;

        public static int sceneCount => Loaded.Count;

        public static Scene GetActiveScene() => new Scene(_active);

        public static Scene GetSceneByName(string name) => new Scene(Loaded.FirstOrDefault(s => s.Name == name));

        public static Scene GetSceneAt(int index) => new Scene(Loaded[index]);

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
                return false;
            _active = scene.Data;
            return true;
        }

        /// <summary>Scenes get their build index in the order they are first named; the boot scene is 0.</summary>
        internal static int BuildIndexOf(string name)
        {
            if (!BuildScenes.Contains(name))
                BuildScenes.Add(name);
            return BuildScenes.IndexOf(name);
        }

        internal static void LoadBootScene(string name) => Apply(name, LoadSceneMode.Single);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => Pending.Add((new AsyncOperation(), () => Apply(sceneName, mode)));

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Pending.Add((op, () => Apply(sceneName, mode)));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneData data = Loaded.FirstOrDefault(s => s.Name == sceneName);
            if (data == null)
                return null;
            var op = new AsyncOperation();
            Pending.Add((op, () => Unload(data)));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene) => UnloadSceneAsync(scene.name);

        /// <summary>Completes, on this frame, the loads and unloads asked for before it.</summary>
        internal static void Progress()
        {
            foreach (var (op, apply) in Pending.ToList())
            {
                if (!op.allowSceneActivation)
                    continue;
                Pending.Remove((op, apply));
                apply();
                op.Complete();
            }
        }

        static void Apply(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in Loaded.ToList())
                    Unload(old);
                LevelLoadTime = Time.time;
            }
            var data = new SceneData { Name = name, BuildIndex = BuildIndexOf(name), Handle = ++_handles, Loaded = true };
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
            data.Loaded = false;
            Loaded.Remove(data);
            if (_active == data)
                _active = Loaded.FirstOrDefault();
            sceneUnloaded?.Invoke(new Scene(data));
        }

        internal static void Reset()
        {
            Loaded.Clear();
            Pending.Clear();
            _active = null;
            LevelLoadTime = 0f;
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}
