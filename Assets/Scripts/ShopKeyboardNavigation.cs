/*
 * Builds explicit keyboard and pad navigation for the shop slots, laid out in rows of three, plus
 * links to the exit button. Start works out each slot's neighbours by index arithmetic and assigns
 * that slot's Navigation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopKeyboardNavigation : MonoBehaviour
{
    [SerializeField] private Selectable[] selectables;
    [SerializeField] private Selectable exitButton;
    [SerializeField] private RectTransform shopItemsGRP;
    const int rowLength = 3;

    private void OnValidate()
    {       
        // Fills the list from the children of shopItemsGRP, in hierarchy order, when it is empty.
        // That order must match the grid's reading order for the links to make sense.
        if(selectables == null || selectables.Length == 0)
        {
            selectables = shopItemsGRP.transform.GetComponentsInChildren<Selectable>();
        }
    }
    void Start()
    {
        int itemAmmount = selectables.Length;

        // Example with 6 slots: slot 4 gets right 5, left 3, up 1, and no down link because 7 is
        // out of range. Neighbours are found by index only, so slot 2's right link is slot 3 at
        // the start of the next row.
        for (int i = 0; i < selectables.Length; i++)
        {
            int rightIndex = RightIndex(i);
            int leftIndex = LeftIndex(i);
            int upIndex = UpIndex(i, rowLength);
            int downIndex = DownIndex(i, rowLength);

            Navigation navigation = new Navigation();
            // Explicit mode means only the links set here are used; a direction left unset leads
            // nowhere.
            navigation.mode = Navigation.Mode.Explicit;

            if (IsValid(rightIndex, itemAmmount))
                navigation.selectOnRight = selectables[rightIndex];
            if (IsValid(leftIndex, itemAmmount))
                navigation.selectOnLeft = selectables[leftIndex];
            if (IsValid(upIndex, itemAmmount))
                navigation.selectOnUp = selectables[upIndex];
            if (IsValid(downIndex, itemAmmount))
                navigation.selectOnDown = selectables[downIndex];
            // These run after the grid links and override them: the last slot's right and the
            // first slot's left lead to the exit button.
            if (IsLast(i))
                navigation.selectOnRight = exitButton;
            if (IsFirst(i))
                navigation.selectOnLeft = exitButton;


            selectables[i].navigation = navigation;
        }

        Navigation exitNav = new Navigation
        {
            selectOnLeft = selectables[0]
        };

    }


    private bool IsLast(int index)
    {
        return index == selectables.Length - 1;
    }

    private bool IsLastOfRow(int index, int rowLength)
    {
        return (index + 1) % rowLength == 0;
    }

    private int LeftIndex(int myIndex)
    {
        return myIndex - 1;
    }
    private int RightIndex(int myIndex)
    {
        return myIndex + 1;
    }

    private int DownIndex(int myIndex, int rowLength)
    {
        return myIndex + rowLength;
    }
    private int UpIndex(int myIndex, int rowLength)
    {
        return myIndex - rowLength;
    }

    private bool IsInTopRow(int index, int rowLength)
    {
        return UpIndex(index, rowLength) < 0;
    }
    private bool IsInBottomRow(int index, int rowLength, int itemAmmount)
    {
        return DownIndex(index, rowLength) >= itemAmmount;
    }

    /// <summary>
    /// Any index below 0 or at or past the slot count gets no link.
    /// </summary>
    private bool IsValid(int index, int itemAmmount)
    {
        return index >= 0 && index < itemAmmount;
    }
    private bool IsFirst(int index)
    {
        return index == 0;
    }
}
