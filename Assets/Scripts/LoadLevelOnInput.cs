/*
 * Loads a configured level through the loading manager when a referenced input action is pressed
 * or when Load is called; isLoading lets only the first request through.
 */
using Ui;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class LoadLevelOnInput : MonoBehaviour
{
    #region Attributes

    [SerializeField] private LevelInfos sceneToLoad;
    [SerializeField] private InputActionReference inputActionForLevelLoad;

    #endregion

    #region Fields

    private bool isLoading = false;

    #endregion

    #region Methods

    void OnEnable()
    {
        inputActionForLevelLoad.action.Enable();
    }

    private void OnDestroy()
    {
        inputActionForLevelLoad.action.Disable();
    }

    void Update()
    {
        if (inputActionForLevelLoad.action.WasPressedThisFrame() && !isLoading)
        {
            Load();
        }
    }

    public void Load()
    {
        // This check also guards direct calls, so a press and a call in the same frame still
        // request the scene once.
        if (isLoading == false)
        {
            isLoading = true;
            LoadingManager.instance.LoadScene(sceneToLoad);
        }
    }

    #endregion
}
