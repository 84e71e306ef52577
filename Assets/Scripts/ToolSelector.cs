/*
 * Keeps a list of registered DrinkSetupUi entries and, on any entry's static click event,
 * highlights the clicked one and clears the highlight on all others.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToolSelector : MonoBehaviour
{
    List<DrinkSetupUi> drinkSetupUiList = new List<DrinkSetupUi>();

    void Start()
    {
        DrinkSetupUi.OnCLicked += SelectSlot;
    }

    private void OnDestroy()
    {
        DrinkSetupUi.OnCLicked -= SelectSlot;
    }

    public void RegisterTool(DrinkSetupUi drinkSetup)
    {
        drinkSetupUiList.Add(drinkSetup);
    }

    public void UnregisterTool(DrinkSetupUi drinkSetup)
    {
        drinkSetupUiList.Remove(drinkSetup);
    }

    void SelectSlot(DrinkSetupUi drinkSetup)
    {
        foreach (var item in drinkSetupUiList)
        {
            // A clicked entry that is not in the list leaves every registered entry unhighlighted.
            if (item == drinkSetup)
            {
                item.Highlight(true);
            }
            else
            {
                item.Highlight(false);
            }
        }
    }
}
