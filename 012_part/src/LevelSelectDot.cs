using System;
using UnityEngine;

/// <summary>
/// A stage on the level-select map; it sits on a NavigationElement and shows a highlight while it
/// is the selected stage.
/// </summary>
public class LevelSelectDot : MonoBehaviour
{
    public static Action OnHighlight;

    /// <summary>
    /// Only one dot is selected at a time; selecting another takes the highlight away.
    /// </summary>
    private static LevelSelectDot selectedDot;

    [SerializeField] private LevelInfos level;
    [SerializeField] private GameObject highlight;

    public LevelInfos Level => level;

    public void Select()
    {
        if (selectedDot && selectedDot != this)
        {
            selectedDot.highlight.SetActive(false);
        }

        selectedDot = this;
        highlight.SetActive(true);
        OnHighlight?.Invoke();
    }
}
