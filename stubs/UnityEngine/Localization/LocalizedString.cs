// Stand-in for UnityEngine.Localization (Unity Localization package): LocalizedString (a table and an entry,
// resolved to the entry's text in the selected locale, or to the entry's key when no shipped table has the
// entry), LocalizedStringTable, Locale.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization
{
    [Serializable]
    public struct LocaleIdentifier
    {
        [SerializeField] string m_Code;
        public LocaleIdentifier(string code) { m_Code = code; }
        public string Code => m_Code ?? "";
        public CultureInfo CultureInfo { get { try { return CultureInfo.GetCultureInfo(Code); } catch (CultureNotFoundException) { return null; } } }
        public static implicit operator LocaleIdentifier(string code) => new LocaleIdentifier(code);
        public override string ToString() => Code;
    }

    public class Locale : ScriptableObject
    {
        [SerializeField] LocaleIdentifier m_Identifier;
        public LocaleIdentifier Identifier { get => m_Identifier; set => m_Identifier = value; }
        public static Locale CreateLocale(string code)
        {
            var l = CreateInstance<Locale>();
            l.Identifier = new LocaleIdentifier(code);
            CultureInfo c = l.Identifier.CultureInfo;
            l.name = c != null && !string.IsNullOrEmpty(c.EnglishName) ? c.EnglishName + " (" + code + ")" : code;
            return l;
        }
        public override string ToString() => name;
    }

    [Serializable]
    public abstract class LocalizedReference
    {
        [SerializeField] TableReference m_TableReference;
        [SerializeField] TableEntryReference m_TableEntryReference;

        public TableReference TableReference { get => m_TableReference; set => m_TableReference = value; }
        public TableEntryReference TableEntryReference { get => m_TableEntryReference; set => m_TableEntryReference = value; }
        public bool IsEmpty => TableReference.ReferenceType == TableReference.Type.Empty || TableEntryReference.ReferenceType == TableEntryReference.Type.Empty;
        public void SetReference(TableReference table, TableEntryReference entry) { TableReference = table; TableEntryReference = entry; }
        public override string ToString() => "[" + TableReference + "]" + TableEntryReference;
    }

    [Serializable]
    public class LocalizedString : LocalizedReference
    {
        public LocalizedString() { }
        public LocalizedString(TableReference tableReference, TableEntryReference entryReference) { SetReference(tableReference, entryReference); }

        /// <summary>Format arguments ({0}, {1} …) used when none are passed.</summary>
        public IList<object> Arguments { get; set; }

        /// <summary>The entry's text in the selected locale; the key when no shipped table has it; "" when empty.</summary>
        public string GetLocalizedString() => GetLocalizedString(Arguments?.ToArray());
        public string GetLocalizedString(params object[] arguments) =>
            IsEmpty ? "" : LocalizationSettings.StringDatabase.GetLocalizedString(TableReference, TableEntryReference, null, arguments);

        /// <summary>
        /// The text is resolved at once and wrapped in the handle, whereas Unity's call can hand
        /// back a handle that completes later while tables load.
        /// </summary>
        public AsyncOperationHandle<string> GetLocalizedStringAsync() => new AsyncOperationHandle<string>(GetLocalizedString());
    }

    /// <summary>
    /// Only a table reference is kept. Unity's LocalizedStringTable can also load its table through
    /// GetTable and GetTableAsync, which this stub cannot.
    /// </summary>
    [Serializable]
    public class LocalizedStringTable
    {
        [SerializeField] TableReference m_TableReference;
        public LocalizedStringTable() { }
        public override string ToString() => m_TableReference.ToString();
    }
}
