// A plain stand-in for Unity (not Unity's own code): input, time, the camera, assets under
// Assets/Resources, rendering and physics components, the console and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum KeyCode { Backspace = 8, Space = 32 }

    // The start sets the pointer and presses keys and buttons; each press counts for one frame.
    public static class Input
    {
        static readonly HashSet<string> keysDown = new HashSet<string>();
        static readonly HashSet<string> keysUp = new HashSet<string>();
        static readonly HashSet<int> buttonsUp = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(string name) => keysDown.Contains(name.ToLowerInvariant());
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString());
        public static bool GetKeyUp(string name) => keysUp.Contains(name.ToLowerInvariant());
        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);

        public static void PressKey(KeyCode key) => keysDown.Add(key.ToString().ToLowerInvariant());
        public static void ReleaseKey(KeyCode key) => keysUp.Add(key.ToString().ToLowerInvariant());
        public static void ReleaseMouseButton(int button) => buttonsUp.Add(button);

        internal static void EndFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
            buttonsUp.Clear();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Every frame lasts a fixed sixtieth of a second here, while Unity measures each frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    // A 1024x768 screen, 100 pixels a world unit, centred on the origin.
    public sealed class Camera : Behaviour
    {
        public static Camera main { get; private set; }

        /// <summary>
        /// The camera built last becomes main here; Unity returns the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public Camera() { main = this; }

        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3((position.x - 512) / 100, (position.y - 384) / 100, 0);
    }

    public static class Application
    {
        // A per-user folder, as Unity's; tests and the start may point it elsewhere.
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "DefaultCompany", "GM Screen");
    }

    public class Sprite : Object
    {
        public Rect rect { get; internal set; }
        /// <summary>
        /// Every sprite has 100 pixels a unit here, whatever its import setting would be in Unity.
        /// </summary>
        public float pixelsPerUnit => 100;
        internal string assetPath;
    }

    // Reads the PNGs under Assets/Resources, copied beside the program; a sprite's rect is its
    // PNG's size.
    public static class Resources
    {
        static readonly Dictionary<string, Sprite> loaded = new Dictionary<string, Sprite>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

        /// <summary>
        /// Only PNG sprites load; any other T gives null, unlike Unity, which loads any asset type.
        /// </summary>
        public static T Load<T>(string path) where T : Object => LoadSprite(Path.Combine(Root, path + ".png")) as T;

        /// <summary>
        /// The type argument is ignored; every PNG in the folder is loaded as a sprite.
        /// </summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder)) return new Object[0];
            return Directory.GetFiles(folder, "*.png").OrderBy(f => f, StringComparer.Ordinal).Select(LoadSprite).ToArray();
        }

        static Sprite LoadSprite(string file)
        {
            if (loaded.TryGetValue(file, out var sprite)) return sprite;
            if (!File.Exists(file)) return null;
            byte[] header = new byte[24];
            using (var stream = File.OpenRead(file)) stream.ReadExactly(header);
            int width = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
            int height = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
            sprite = new Sprite
            {
                name = Path.GetFileNameWithoutExtension(file),
                rect = new Rect(0, 0, width, height),
                assetPath = Path.GetRelativePath(AppContext.BaseDirectory, file).Replace('\\', '/'),
            };
            return loaded[file] = sprite;
        }
    }

    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public SpriteMaskInteraction maskInteraction { get; set; }
        public int sortingLayerID { get; set; }
    }

    public class Collider2D : Behaviour { }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public sealed class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogException(Exception exception)
        {
            string where = exception.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Console.WriteLine(exception.GetType().Name + ": " + exception.Message + (where == null ? "" : "\n  " + where));
        }
    }

    // ToJson / FromJsonOverwrite over the serialized fields, handed on to Newtonsoft.Json.
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new SerializedFieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);

        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, settings);

        class SerializedFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                Engine.SerializedFields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }
    }
}
