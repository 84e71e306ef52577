using System;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Level-select map: the navigate input walks the NavigationElement graph, submit opens the
/// enter-stage menu of the selected stage, a second submit loads it and cancel returns to the map.
/// A locked stage does not open its menu.
/// </summary>
public class LevelSelectMenu : MonoBehaviour
{
    public static Action OnEnterStage;

    [SerializeField] private NavigationElement startElement;
    [SerializeField] private InputActionReference navigateAction;
    [SerializeField] private InputActionReference submitAction;
    [SerializeField] private InputActionReference cancelAction;
    [SerializeField] private CanvasGroup enterStageMenu;
    [SerializeField] private SavingSystem savingSystem;

    private NavigationElement currentElement;
    private MapStates mapState = MapStates.waitForSelect;

    /// <summary>
    /// The progress is loaded before the dots read it in their Start.
    /// </summary>
    private void Awake()
    {
        savingSystem.Load();
    }

    private void OnEnable()
    {
        navigateAction.action.Enable();
        submitAction.action.Enable();
        cancelAction.action.Enable();
    }

    /// <summary>
    /// The start element's NavigationElement must have started before, or its dot is not found yet.
    /// </summary>
    private void Start()
    {
        ShowEnterStageMenu(false);
        currentElement = startElement;
        currentElement.Select();
    }

    private void Update()
    {
        switch (mapState)
        {
            case MapStates.waitForSelect:
                if (navigateAction.action.WasPressedThisFrame())
                {
                    Navigate(navigateAction.action.ReadValue<Vector2>());
                }
                else if (submitAction.action.WasPressedThisFrame() && currentElement.GetComponent<LevelSelectDot>() && !currentElement.GetComponent<LevelSelectDot>().IsLocked)
                {
                    mapState = MapStates.enterStageMen;
                    ShowEnterStageMenu(true);
                }
                break;

            case MapStates.enterStageMen:
                if (submitAction.action.WasPressedThisFrame())
                {
                    mapState = MapStates.loadStage;
                    OnEnterStage?.Invoke();
                    LoadingManager.instance.LoadScene(currentElement.GetComponent<LevelSelectDot>().Level);
                }
                else if (cancelAction.action.WasPressedThisFrame())
                {
                    mapState = MapStates.waitForSelect;
                    ShowEnterStageMenu(false);
                }
                break;
        }
    }

    /// <summary>
    /// The larger axis of the input decides the direction; without a neighbour there the
    /// selection stays.
    /// </summary>
    private void Navigate(Vector2 direction)
    {
        NavigationElement next;
        if (Mathf.Abs(direction.x) >= Mathf.Abs(direction.y))
        {
            next = direction.x > 0 ? currentElement.Right : currentElement.Left;
        }
        else
        {
            next = direction.y > 0 ? currentElement.Up : currentElement.Down;
        }

        if (next != null)
        {
            currentElement = next;
            currentElement.Select();
        }
    }

    private void ShowEnterStageMenu(bool show)
    {
        enterStageMenu.alpha = show ? 1 : 0;
        enterStageMenu.interactable = show;
        enterStageMenu.blocksRaycasts = show;
    }
}
