// Stand-in for UnityEngine.Localization.Tables (Unity Localization package): references to a table and to
// an entry (by key name or by key id), and string tables with their entries. A key's id is a stable hash
// of its name, so a reference by name and a table read from a file agree on it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Localization.Tables
{
    [Serializable]
    public struct TableReference
    {
        public enum Type { Empty, Guid, Name }

        [SerializeField] string m_TableCollectionName;

        public Type ReferenceType => string.IsNullOrEmpty(m_TableCollectionName) ? Type.Empty
            : m_TableCollectionName.StartsWith("GUID:") ? Type.Guid : Type.Name;

        public static implicit operator TableReference(string tableCollectionName) => new TableReference { m_TableCollectionName = tableCollectionName };
        public static implicit operator string(TableReference reference) => reference.m_TableCollectionName;

        /// <summary>The name tables are found by (the collection name, or "GUID:…").</summary>
        internal string Id => m_TableCollectionName ?? "";
        public override string ToString() => ReferenceType == Type.Empty ? "TableReference(Empty)" : "TableReference(" + m_TableCollectionName + ")";
    }

    [Serializable]
    public struct TableEntryReference
    {
        public enum Type { Empty, Name, Id }

        [SerializeField] string m_Key;
        [SerializeField] long m_KeyId;

        public Type ReferenceType => !string.IsNullOrEmpty(m_Key) ? Type.Name : m_KeyId != 0 ? Type.Id : Type.Empty;
        /// <summary>The key name (for a reference by id: the name of that id if any table or reference knows it, else null).</summary>
        public string Key => !string.IsNullOrEmpty(m_Key) ? m_Key : KeyIds.NameOf(m_KeyId);
        public long KeyId => m_KeyId != 0 ? m_KeyId : KeyIds.Of(m_Key);

        public static implicit operator TableEntryReference(string key)
        {
            KeyIds.Of(key);
            return new TableEntryReference { m_Key = key };
        }

        public override string ToString() => ReferenceType == Type.Name ? "TableEntryReference(" + m_Key + ")"
            : ReferenceType == Type.Id ? "TableEntryReference(" + m_KeyId + ")" : "TableEntryReference(Empty)";
    }

    /// <summary>Key ids: a stable 63-bit hash (FNV-1a) of the key name, and the names seen so far by id.</summary>
    internal static class KeyIds
    {
        static readonly Dictionary<long, string> names = new Dictionary<long, string>();

        internal static long Of(string key)
        {
            if (string.IsNullOrEmpty(key)) return 0;
            ulong h = 14695981039346656037UL;
            foreach (char c in key) { h ^= c; h *= 1099511628211UL; }
            long id = (long)(h & 0x7FFFFFFFFFFFFFFFUL);
            if (id == 0) id = 1;
            lock (names) names[id] = key;
            return id;
        }

        internal static string NameOf(long id)
        {
            lock (names) return names.TryGetValue(id, out string n) ? n : null;
        }
    }

    public class StringTableEntry
    {
        internal StringTableEntry(StringTable table, string key, string value)
        {
            Table = table;
            Key = key;
            KeyId = KeyIds.Of(key);
            Value = value;
        }

        public StringTable Table { get; }
        public string Key { get; }
        public long KeyId { get; }
        public string Value { get; set; }
        public override string ToString() => Key + ": " + Value;
    }

    /// <summary>The strings of one table collection in one locale.</summary>
    public class StringTable
    {
        readonly Dictionary<long, StringTableEntry> entries = new Dictionary<long, StringTableEntry>();

        internal StringTable(string tableCollectionName, LocaleIdentifier locale, bool shipped)
        {
            TableCollectionName = tableCollectionName;
            LocaleIdentifier = locale;
            IsShipped = shipped;
        }

        public string TableCollectionName { get; }
        public LocaleIdentifier LocaleIdentifier { get; }
        /// <summary>False for a table the project does not ship: its lookups give each key as its own text.</summary>
        public bool IsShipped { get; }

        public StringTableEntry AddEntry(string key, string localized)
        {
            var e = new StringTableEntry(this, key, localized);
            entries[e.KeyId] = e;
            return e;
        }

        public StringTableEntry GetEntry(long keyId)
        {
            if (entries.TryGetValue(keyId, out StringTableEntry e)) return e;
            if (IsShipped) return null;
            string key = KeyIds.NameOf(keyId);
            return key == null ? null : new StringTableEntry(this, key, key);
        }

        public StringTableEntry GetEntryFromReference(TableEntryReference entryReference) =>
            entryReference.ReferenceType == TableEntryReference.Type.Empty ? null : GetEntry(entryReference.KeyId);

        public override string ToString() => TableCollectionName + "(" + LocaleIdentifier.Code + ")";
    }

    internal static class StringFormat
    {
        internal static string Apply(string text, object[] args)
        {
            if (text == null) return text;
            var globals = Settings.LocalizationSettings.StringDatabase.SmartFormatter.GetSourceExtension<SmartFormat.Extensions.PersistentVariablesSource>();
            text = System.Text.RegularExpressions.Regex.Replace(text, @"\{(\w+)\.(\w+)\}",
                m => globals.TryGetVariable(m.Groups[1].Value, m.Groups[2].Value, out var v) ? v.ToString() : m.Value);
            if (args == null || args.Length == 0) return text;
            try { return string.Format(System.Globalization.CultureInfo.InvariantCulture, text, args); }
            catch (FormatException) { return text; }
        }
    }
}
