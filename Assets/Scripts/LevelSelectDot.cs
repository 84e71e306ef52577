using System;
using UnityEngine;

/// <summary>
/// A stage on the level-select map; it sits on a NavigationElement and shows a highlight while it
/// is the selected stage. The progress store tells whether it is cleared, and whether it is still
/// locked because the stage before it is not cleared yet.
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
    [SerializeField] private ProgressStore progressStore;
    /// <summary>
    /// The stage to clear before this one opens; none for the first stage.
    /// </summary>
    [SerializeField] private LevelInfos unlockedBy;
    [SerializeField] private GameObject clearedMark;
    [SerializeField] private GameObject lockedMark;

    public LevelInfos Level => level;

    public bool IsCleared => Array.IndexOf(progressStore.ClearedStages, level.LevelName()) >= 0;

    public bool IsLocked => unlockedBy != null && Array.IndexOf(progressStore.ClearedStages, unlockedBy.LevelName()) < 0;

    /// <summary>
    /// The save is loaded in the menu's Awake, so the marks show the saved progress.
    /// </summary>
    private void Start()
    {
        clearedMark.SetActive(IsCleared);
        lockedMark.SetActive(IsLocked);
    }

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
