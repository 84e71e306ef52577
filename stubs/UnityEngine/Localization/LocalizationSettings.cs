// Stand-in for UnityEngine.Localization.Settings (Unity Localization package): the selected locale and the
// string database. The database loads the string tables the project ships as plain files: one
// "<TableName>.csv" per table, lines "key,text" (text may be in double quotes with "" for a quote; \n is a
// line break; lines starting with # are comments), looked up in "<folder>/<locale code>/" and then "<folder>/"
// for each table folder: "Localization" next to the running assembly, "Localization" in the working
// directory, and any folder the host adds. The host may also register a table in code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Localization.Tables;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization.Settings
{
    public class LocalizationSettings : ScriptableObject
    {
        static Locale selected;

        public static LocalizedStringDatabase StringDatabase { get; } = new LocalizedStringDatabase();
        public static LocalesProvider AvailableLocales { get; } = new LocalesProvider();
        public static event Action<Locale> SelectedLocaleChanged;

        public static Locale SelectedLocale
        {
            get => selected ? selected : (selected = AvailableLocales.Locales.FirstOrDefault());
            set
            {
                if (value == selected) return;
                selected = value;
                SelectedLocaleChanged?.Invoke(value);
            }
        }
    }

    public class LocalesProvider
    {
        readonly List<Locale> locales = new List<Locale>();
        public List<Locale> Locales
        {
            get
            {
                locales.RemoveAll(l => !l);
                if (locales.Count == 0) { locales.Add(Locale.CreateLocale("en")); locales.Add(Locale.CreateLocale("de")); }
                return locales;
            }
        }
    }

    public class LocalizedStringDatabase
    {
        public SmartFormat.SmartFormatter SmartFormatter { get; } = new SmartFormat.SmartFormatter();
        readonly Dictionary<(string table, string locale), StringTable> tables = new Dictionary<(string, string), StringTable>();
        readonly List<string> folders = new List<string>
        {
            Path.Combine(AppContext.BaseDirectory, "Localization"),
            Path.Combine(Directory.GetCurrentDirectory(), "Localization"),
        };

        public StringTable GetTable(TableReference tableReference, Locale locale = null)
        {
            string code = (locale ? locale : LocalizationSettings.SelectedLocale)?.Identifier.Code ?? "";
            string name = tableReference.Id;
            if (tables.TryGetValue((name, code), out StringTable t)) return t;
            t = Load(name, code) ?? new StringTable(name, code, false);
            tables[(name, code)] = t;
            return t;
        }

        public AsyncOperationHandle<StringTable> GetTableAsync(TableReference tableReference, Locale locale = null) =>
            new AsyncOperationHandle<StringTable>(GetTable(tableReference, locale));

        /// <summary>The entry's text (formatted with the arguments); the key (or key id) when the table lacks it.</summary>
        public string GetLocalizedString(TableReference tableReference, TableEntryReference tableEntryReference, Locale locale = null, params object[] arguments)
        {
            if (tableEntryReference.ReferenceType == TableEntryReference.Type.Empty) return "";
            StringTableEntry entry = GetTable(tableReference, locale).GetEntryFromReference(tableEntryReference);
            string text = entry != null ? entry.Value : tableEntryReference.Key ?? tableEntryReference.KeyId.ToString();
            return StringFormat.Apply(text, arguments);
        }

        // ---- host API ----

        readonly Dictionary<(string table, string locale), StringTable> registered = new Dictionary<(string, string), StringTable>();

        /// <summary>Registers a table in code, for every locale (a table the project keeps as an asset).</summary>
        public StringTable RegisterTable(string tableName, IEnumerable<KeyValuePair<string, string>> entries)
        {
            var t = new StringTable(tableName, "", true);
            foreach (var e in entries) t.AddEntry(e.Key, e.Value);
            registered[(tableName, "")] = t;
            foreach (var key in tables.Keys.Where(k => k.table == tableName).ToList()) tables.Remove(key);
            return t;
        }

        StringTable Load(string name, string code)
        {
            if (registered.TryGetValue((name, code), out StringTable reg) || registered.TryGetValue((name, ""), out reg)) return reg;
            if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) return null;
            foreach (string folder in folders.Distinct())
                foreach (string file in new[] { Path.Combine(folder, code, name + ".csv"), Path.Combine(folder, name + ".csv") })
                    if (File.Exists(file)) return Parse(name, code, File.ReadAllLines(file));
            return null;
        }

        static StringTable Parse(string name, string code, string[] lines)
        {
            var t = new StringTable(name, code, true);
            bool first = true;
            foreach (string raw in lines)
            {
                string line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                int comma = line.IndexOf(',');
                string key = (comma < 0 ? line : line.Substring(0, comma)).Trim();
                string text = comma < 0 ? "" : line.Substring(comma + 1);
                if (text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\"")) text = text.Substring(1, text.Length - 2).Replace("\"\"", "\"");
                text = text.Replace("\\n", "\n");
                if (first && key == "key" && text == "text") { first = false; continue; }
                first = false;
                t.AddEntry(key, text);
            }
            return t;
        }
    }
}
