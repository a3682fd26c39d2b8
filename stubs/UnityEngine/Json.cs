// Stand-in for Unity's JsonUtility (on System.Text.Json, Unity's field rule), Resources.Load and TextAsset: only what the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } },
        };

        // Only the fields Unity serializes (public or [SerializeField], not static, not [NonSerialized]); no properties.
        static void UnityFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            foreach (FieldInfo f in Object.SerializedFields(info.Type))
            {
                if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = o => f.GetValue(o);
                p.Set = (o, v) => f.SetValue(o, v);
                info.Properties.Add(p);
            }
            if (info.CreateObject == null && !info.Type.IsAbstract) info.CreateObject = () => Object.NewInstance(info.Type);
        }

        public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);

        // Fields present in the JSON replace the object's; the others keep their values.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            object fresh = JsonSerializer.Deserialize(json, objectToOverwrite.GetType(), options);
            var present = new HashSet<string>();
            using (JsonDocument doc = JsonDocument.Parse(json))
                foreach (JsonProperty p in doc.RootElement.EnumerateObject()) present.Add(p.Name);
            foreach (FieldInfo f in Object.SerializedFields(objectToOverwrite.GetType()))
                if (present.Contains(f.Name)) f.SetValue(objectToOverwrite, f.GetValue(fresh));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        // Reads <program dir>/Resources/<path>.<any extension>; only TextAsset can be loaded.
        public static T Load<T>(string path) where T : Object
        {
            // Asking for any type other than TextAsset gives null here, where Unity would also
            // load sprites, prefabs and other assets kept under a Resources folder.
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            if (files.Length == 0) return null;
            Array.Sort(files, StringComparer.Ordinal);
            return new TextAsset(File.ReadAllText(files[0])) { name = Path.GetFileNameWithoutExtension(files[0]) } as T;
        }
    }
}
