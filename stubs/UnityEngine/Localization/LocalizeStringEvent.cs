// Stand-in for UnityEngine.Localization.Components.LocalizeStringEvent (Unity Localization package): a
// component holding a LocalizedString; RefreshString sends its text through OnUpdateString and, as a
// scene's usual wiring does, writes it into a TMP text on the same GameObject. It refreshes when enabled,
// when its reference is set, when the selected locale changes and when a global variable changes its value.
using System;
using TMPro;
using UnityEngine.Events;
using UnityEngine.Localization.Events;
using UnityEngine.Localization.Settings;

namespace UnityEngine.Localization.Events
{
    [Serializable]
    public class UnityEventString : UnityEvent<string> { }
}

namespace UnityEngine.Localization.Components
{
    public class LocalizeStringEvent : MonoBehaviour
    {
        [SerializeField] LocalizedString m_StringReference = new LocalizedString();
        [SerializeField] UnityEventString m_UpdateString = new UnityEventString();

        public LocalizedString StringReference
        {
            get => m_StringReference;
            set
            {
                m_StringReference = value;
                if (isActiveAndEnabled) RefreshString();
            }
        }

        /// <summary>The text last sent (null before the first refresh).</summary>
        public string CurrentText { get; private set; }

        public void RefreshString()
        {
            if (m_StringReference == null || m_StringReference.IsEmpty) return;
            string text = m_StringReference.GetLocalizedString();
            CurrentText = text;
            TMP_Text label = GetComponent<TMP_Text>();
            if (label) label.text = text;
            m_UpdateString?.Invoke(text);
        }

        protected virtual void OnEnable()
        {
            LocalizationSettings.SelectedLocaleChanged += LocaleChanged;
            UnityEngine.Localization.SmartFormat.Extensions.PersistentVariablesSource.ValueChanged += RefreshString;
            RefreshString();
        }

        protected virtual void OnDisable()
        {
            LocalizationSettings.SelectedLocaleChanged -= LocaleChanged;
            UnityEngine.Localization.SmartFormat.Extensions.PersistentVariablesSource.ValueChanged -= RefreshString;
        }

        void LocaleChanged(Locale locale) => RefreshString();
    }
}
