// Stand-in for the Unity engine: assets read from files. Resources.Load reads a Resources folder
// beside the program; an AssetBundle is a zip archive. Text files load as TextAsset, PNG and JPEG
// images as Texture2D or Sprite, WAV sounds as AudioClip (their length read from the file), and a
// ScriptableObject from <name>.json through JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        internal TextAsset(byte[] data) => text = new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd();

        public string text { get; }

        public override string ToString() => text;
    }

    public partial class Texture : Object { }

    public partial class Texture2D : Texture
    {
        /// <summary>
        /// The width and height are ignored in this stub; Unity creates a texture of that size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public partial class Sprite : Object { }

    public partial class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    /// <summary>Turns a file's bytes into the asset type that its extension names.</summary>
    internal static class AssetFiles
    {
        static readonly string[] TextExtensions = { ".txt", ".xml", ".csv", ".json", ".bytes", ".html", ".htm", ".yaml", ".md" };
        static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };
        static readonly string[] SoundExtensions = { ".wav", ".ogg", ".mp3" };

        public static bool Fits(string fileName, Type type)
        {
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            if (type == typeof(Object))
                return true;
            if (type.IsAssignableFrom(typeof(TextAsset)) && TextExtensions.Contains(ext))
                return true;
            if ((type.IsAssignableFrom(typeof(Texture2D)) || type == typeof(Sprite)) && ImageExtensions.Contains(ext))
                return true;
            return type.IsAssignableFrom(typeof(AudioClip)) && SoundExtensions.Contains(ext);
        }

        public static Object Make(string fileName, byte[] data, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            Object asset;
            // Images load with no pixels, as an empty Sprite or a 0 by 0 Texture2D, and only WAV
            // data gives a clip length, so OGG and MP3 clips have length 0 in this stub; Unity
            // decodes the image and gives every clip its real length.
            if (TextExtensions.Contains(ext))
                asset = new TextAsset(data);
            else if (ImageExtensions.Contains(ext))
                asset = type == typeof(Sprite) ? new Sprite() : (Object)new Texture2D(0, 0);
            else
                asset = new AudioClip { length = WavLength(data) };
            asset.name = name;
            return asset;
        }

        /// <summary>A WAV file's length: the data chunk's size over the byte rate of its fmt chunk.</summary>
        static float WavLength(byte[] data)
        {
            if (data.Length < 12 || Encoding.ASCII.GetString(data, 0, 4) != "RIFF")
                return 0f;
            int byteRate = 0;
            for (int pos = 12; pos + 8 <= data.Length;)
            {
                string id = Encoding.ASCII.GetString(data, pos, 4);
                int size = BitConverter.ToInt32(data, pos + 4);
                if (id == "fmt ")
                    byteRate = BitConverter.ToInt32(data, pos + 16);
                else if (id == "data" && byteRate > 0)
                    return (float)size / byteRate;
                pos += 8 + size + (size & 1);
            }
            return 0f;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            // The Resources folder beside the program.
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(folder))
                return null;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string json = Path.Combine(folder, name + ".json");
                if (!File.Exists(json))
                    return null;
                var asset = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(json), asset);
                asset.name = name;
                return asset;
            }
            string file = Directory.GetFiles(folder)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name && AssetFiles.Fits(f, type));
            return file == null ? null : AssetFiles.Make(file, File.ReadAllBytes(file), type);
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public partial class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> _entries = new Dictionary<string, byte[]>();
        static readonly List<string> LoadedPaths = new List<string>();
        string _path;

        /// <summary>Reads the zip file now; the request completes, and raises `completed`, on a later frame.</summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var request = new AssetBundleCreateRequest();
            request.assetBundle = LoadFromFile(path);
            Player.StartCoroutine(Loader.Instance, CompleteNextFrame(request));
            return request;
        }

        static System.Collections.IEnumerator CompleteNextFrame(AsyncOperation operation)
        {
            yield return null;
            operation.Complete();
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (LoadedPaths.Contains(path))
            {
                Debug.LogError($"The AssetBundle '{path}' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            try
            {
                var bundle = new AssetBundle { name = Path.GetFileName(path), _path = path };
                using (ZipArchive zip = ZipFile.OpenRead(path))
                    foreach (ZipArchiveEntry entry in zip.Entries.Where(e => e.Name != ""))
                    {
                        using var data = new MemoryStream();
                        using (Stream s = entry.Open())
                            s.CopyTo(data);
                        bundle._entries[entry.Name] = data.ToArray();
                    }
                LoadedPaths.Add(path);
                return bundle;
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException || e is UnauthorizedAccessException)
            {
                Debug.LogError($"Unable to read header from archive file: {path}");
                return null;
            }
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            string entry = _entries.Keys.FirstOrDefault(k =>
                (string.Equals(k, name, StringComparison.OrdinalIgnoreCase) ||
                 string.Equals(Path.GetFileNameWithoutExtension(k), name, StringComparison.OrdinalIgnoreCase)) &&
                AssetFiles.Fits(k, typeof(T)));
            return entry == null ? null : (T)AssetFiles.Make(entry, _entries[entry], typeof(T));
        }

        public T[] LoadAllAssets<T>() where T : Object =>
            _entries.Where(e => AssetFiles.Fits(e.Key, typeof(T)))
                .Select(e => (T)AssetFiles.Make(e.Key, e.Value, typeof(T))).ToArray();

        /// <summary>
        /// The argument is ignored in this stub; in Unity, true also destroys the assets already
        /// loaded from the bundle, while false leaves them alive.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            LoadedPaths.Remove(_path);
            _entries.Clear();
            _destroyed = true;
        }

        /// <summary>The hidden object that runs the engine's own routines.</summary>
        internal sealed class Loader : MonoBehaviour
        {
            static Loader _instance;

            public static Loader Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new GameObject("_AssetBundleLoader").AddComponent<Loader>();
                        DontDestroyOnLoad(_instance);
                    }
                    return _instance;
                }
            }
        }
    }
}
