/*
 * Rebuilds explicit UI navigation whenever the category manager raises OnRefreshed. The active
 * start points form a vertical loop and each one points left to the reset button, while the reset
 * button points right to the first of them. Subscribing in OnEnable and unsubscribing in OnDisable
 * means no rebuild runs while this object is disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeNavigationSetup : MonoBehaviour
{
    [SerializeField] private Selectable resetButton;
    [SerializeField] private Selectable[] startPoints;
    [SerializeField] private UpgradeCategoryManager upgradeCategoryManager;

	private void OnValidate()
	{
        if (upgradeCategoryManager == null)
        {
            upgradeCategoryManager = GetComponent<UpgradeCategoryManager>();
        }

        if (upgradeCategoryManager == null)
        {
            Debug.LogError("Upgradecategorymanager missing on " + transform.name);
        }
    }

	private void OnEnable()
	{
        upgradeCategoryManager.OnRefreshed += Setup;
	}

	private void OnDisable()
	{
        upgradeCategoryManager.OnRefreshed -= Setup;
    }

	private void Setup()
    {
        // Only start points that are active and enabled join the loop, so the wraparound indices
        // below count only those.
        List<Selectable> activeStartPoints = new List<Selectable>();
        foreach (var item in startPoints)
        {
            if (item.isActiveAndEnabled)
            {
                activeStartPoints.Add(item);
            }
        }

        int indexAmmount = activeStartPoints.Count;

        for (int count = 0; count < activeStartPoints.Count; count++)
        {
            Navigation nav = new Navigation
            {
                mode = Navigation.Mode.Explicit
            };

            nav.selectOnUp = activeStartPoints[GetUpIndex(count, indexAmmount)];
            nav.selectOnDown = activeStartPoints[GetDownIndex(count, indexAmmount)];
            // Right is copied from the existing navigation because the fresh Navigation struct
            // would otherwise leave it null.
            nav.selectOnRight = activeStartPoints[count].navigation.selectOnRight;
            nav.selectOnLeft = resetButton;
            activeStartPoints[count].navigation = nav;
        }

        Navigation resetButtonNav = new Navigation
        {
            mode = Navigation.Mode.Explicit
        };
        if (activeStartPoints.Count > 0)
        {
            resetButtonNav.selectOnRight = activeStartPoints[0];
        }
        
        // Up is carried over from the existing navigation; the other directions are cleared. Right
        // stays null when no start point is active.
        resetButtonNav.selectOnUp = resetButton.navigation.selectOnUp;

        resetButton.navigation = resetButtonNav;
    }

    /// <summary>
    /// With 3 items, index 2 is the bottom and wraps down to 0, and index 0 is the top and wraps up
    /// to 2. A single item wraps to itself in both directions.
    /// </summary>
    private int GetDownIndex(int myIndex, int indexAmmount)
    {
        return IsBottom(myIndex, indexAmmount) ? 0 : myIndex + 1;
    }

    private int GetUpIndex(int myIndex, int indexAmmount)
    {
        return IsTop(myIndex) ? indexAmmount - 1 : myIndex - 1;
    }

    private bool IsBottom(int myIndex, int indexAmmount)
    {
        return myIndex >= indexAmmount - 1;
    }

    private bool IsTop(int myIndex)
    {
        return myIndex == 0;
    }
}
