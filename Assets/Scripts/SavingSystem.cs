/*
 * Saves and restores the state of SaveableEntity objects as one JSON file, keyed by each entity's
 * id. Save reads the existing file first, overwrites the entries of the entities found in the
 * scene, then writes the whole dictionary back. Load reads the file and hands each entity in the
 * scene its own entry; entities without one keep their current state. The shared settings write
 * fields rather than properties and embed type names, so the nested dictionaries and arrays come
 * back as their saved types.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>
/// Saves the state of every SaveableEntity in the scene to persistentDataPath/Progress.sav and
/// restores it on Load. States of other scenes already in the file are kept.
/// </summary>
public class SavingSystem : MonoBehaviour
{
    private const string saveFile = "Progress";

    // The states are plain [Serializable] data with private fields, so fields are written, with
    // their types, as the BinaryFormatter did.
    private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
    {
        TypeNameHandling = TypeNameHandling.All,
        ContractResolver = new FieldContractResolver(),
        Converters = { new EnumConverter() }
    };

    public void Save()
    {
        // Captured entries replace loaded ones by id, so an entity's new state overwrites its old
        // one.
        Dictionary<string, object> state = LoadFile();
        CaptureState(state);
        SaveFile(state);
    }

    public void Load()
    {
        RestoreState(LoadFile());
    }

    private string GetPathFromSaveFile()
    {
        return Path.Combine(Application.persistentDataPath, saveFile + ".sav");
    }

    private Dictionary<string, object> LoadFile()
    {
        string path = GetPathFromSaveFile();
        // Without a file, Load restores nothing and Save starts from an empty dictionary.
        if (!File.Exists(path))
        {
            return new Dictionary<string, object>();
        }
        return JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path), settings);
    }

    private void SaveFile(Dictionary<string, object> state)
    {
        File.WriteAllText(GetPathFromSaveFile(), JsonConvert.SerializeObject(state, settings));
    }

    private void CaptureState(Dictionary<string, object> state)
    {
        foreach (SaveableEntity saveable in FindObjectsOfType<SaveableEntity>())
        {
            // Two entities with the same id share one key, so the one found last wins.
            state[saveable.GetUniqueIdentifier()] = saveable.CaptureState();
        }
    }

    private void RestoreState(Dictionary<string, object> state)
    {
        foreach (SaveableEntity saveable in FindObjectsOfType<SaveableEntity>())
        {
            string id = saveable.GetUniqueIdentifier();
            if (state.ContainsKey(id))
            {
                saveable.RestoreState(state[id]);
            }
        }
    }

    private class FieldContractResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(System.Type objectType)
        {
            List<MemberInfo> fields = new List<MemberInfo>();
            // DeclaredOnly returns only the fields declared on that type, so the loop climbs the
            // base types to collect inherited private fields too, stopping before object.
            for (System.Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
            {
                fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            }
            return fields;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            // Forcing both flags makes non-public fields written on save and set again on load.
            property.Readable = true;
            property.Writable = true;
            return property;
        }
    }

    /// <summary>
    /// A boxed enum (a trigger's state) is written with its type, {"$type": …, "$value": …}, so it is
    /// read back as that enum rather than as a number.
    /// </summary>
    private class EnumConverter : JsonConverter
    {
        /// <summary>
        /// With reading turned off, the serializer reads the "$type" and "$value" pair itself and
        /// rebuilds the boxed enum from them.
        /// </summary>
        public override bool CanRead => false;

        public override bool CanConvert(System.Type objectType)
        {
            return objectType.IsEnum;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            System.Type type = value.GetType();
            writer.WriteStartObject();
            writer.WritePropertyName("$type");
            writer.WriteValue(type.FullName + ", " + type.Assembly.GetName().Name);
            writer.WritePropertyName("$value");
            // The enum is stored as its number, so renaming a member does not change saved values.
            writer.WriteValue(System.Convert.ToInt64(value));
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Never called while CanRead is false.
            throw new System.NotSupportedException();
        }
    }
}
