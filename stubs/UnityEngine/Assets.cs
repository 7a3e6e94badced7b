// A stand-in for Unity: Resources, JsonUtility, PlayerPrefs and SceneManager.
// Assets are files under the Resources folder beside the build's output: a ScriptableObject is a JSON
// file of its fields (a field of assets lists their Resources paths), a Sprite is an image file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine {
    public static class Resources {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        static string Extension(Type type) => type == typeof(Sprite) ? ".png" : ".json";

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static T[] LoadAll<T>(string folder) where T : Object =>
            Directory.GetFiles(Path.Combine(root, folder), "*" + Extension(typeof(T)), SearchOption.AllDirectories)
                .Select(f => Load<T>(Path.ChangeExtension(Path.GetRelativePath(root, f), null))).ToArray();

        internal static Object Load(string path, Type type) {
            string file = Path.Combine(root, path + Extension(type));
            if (!File.Exists(file)) return null;
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileName(path);
            if (type != typeof(Sprite)) JsonConvert.PopulateObject(File.ReadAllText(file), asset, JsonUtility.settings);
            return asset;
        }
    }

    public static class JsonUtility {
        internal static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
            ContractResolver = new FieldResolver(),
            Converters = { new AssetPathConverter() },
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

        // Public fields and [SerializeField] private ones; objects are made without running a constructor.
        class FieldResolver : DefaultContractResolver {
            protected override List<MemberInfo> GetSerializableMembers(Type type) =>
                type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))).ToList<MemberInfo>();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization serialization) {
                JsonProperty property = base.CreateProperty(member, serialization);
                property.Readable = property.Writable = true;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type type) {
                JsonObjectContract contract = base.CreateObjectContract(type);
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(type);
                return contract;
            }
        }

        // An asset held in another asset's field is written as its Resources path.
        class AssetPathConverter : JsonConverter {
            public override bool CanWrite => false;
            public override bool CanConvert(Type type) => typeof(Object).IsAssignableFrom(type);
            public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer serializer) =>
                Resources.Load((string)reader.Value, type);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }
    }

    // Kept in a JSON file, named by the PLAYERPREFS_FILE environment variable, else playerprefs.json here.
    public static class PlayerPrefs {
        static string File => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";

        static Dictionary<string, string> Read() => System.IO.File.Exists(File)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
            : new Dictionary<string, string>();

        static void Write(string key, string value) {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(prefs));
        }

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static string GetString(string key) => Read().GetValueOrDefault(key, "");
        public static void SetString(string key, string value) => Write(key, value);
        public static float GetFloat(string key, float defaultValue) =>
            Read().TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetFloat(string key, float value) => Write(key, value.ToString(CultureInfo.InvariantCulture));
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        // At the end of the frame the running scene is cleared and the host builds scene n.
        public static void LoadScene(int n) => Engine.sceneToLoad = n;
    }
}
