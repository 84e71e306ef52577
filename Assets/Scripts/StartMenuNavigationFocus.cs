/*
 * Keeps keyboard or gamepad focus in step with the start menu's panels. The default element is
 * selected at start, and each assigned button moves the event system's selection to the settings,
 * controls or default element.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StartMenuNavigationFocus : MonoBehaviour
{
    #region Attributes

    [SerializeField] private EventSystem eventSystem;
    [SerializeField] private GameObject defaultFocus;
    [SerializeField] private GameObject settingsFocus;
    [SerializeField] private GameObject controllsFocus;
    [SerializeField] private Button[] ChangeToSettings;
    [SerializeField] private Button ChangeToControlls;
    [SerializeField] private Button ChangeToDefault;

    #endregion

    #region Methods

    void OnValidate()
    {
        // As an editor convenience, an empty event system reference is filled with one found in
        // the scene.
        if (eventSystem == null)
        {
            eventSystem = FindObjectOfType<EventSystem>();
        }
    }

    private void Start()
    {
        eventSystem.SetSelectedGameObject(defaultFocus.gameObject);

        foreach (var button in ChangeToSettings)
        {
            button.onClick.AddListener(() => { eventSystem.SetSelectedGameObject(settingsFocus); });
        }

        ChangeToControlls.onClick.AddListener(() => { eventSystem.SetSelectedGameObject(controllsFocus); });
        ChangeToDefault.onClick.AddListener(() => { eventSystem.SetSelectedGameObject(defaultFocus); });
    }

    private void OnDisable()
    {
        // Removes all listeners on these buttons, not only the ones added in Start.
        foreach (var button in ChangeToSettings)
        {
            button.onClick.RemoveAllListeners();
        }

        ChangeToControlls.onClick.RemoveAllListeners();
        ChangeToDefault.onClick.RemoveAllListeners();
    }

    #endregion
}
