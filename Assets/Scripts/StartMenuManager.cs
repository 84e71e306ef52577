/*
 * Loads saved progress in Awake. On a start button click it sends the player to the intro on a
 * first start, or to level select otherwise.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StartMenuManager : MonoBehaviour
{
    #region FieldsAndProperties

    public Button startBTN;
    [SerializeField] private SavingSystem savingSystem;
    [SerializeField] private ProgressStore progressStore;
    [SerializeField] private GameVersionConfig gameVersionConfig;

    #endregion

    #region Methods

    private void Awake()
    {
        savingSystem.Load();
    }

    private void OnEnable()
    {
        startBTN.onClick.AddListener(LoadScene);
    }

    private void OnDisable()
    {
        startBTN.onClick.RemoveListener(LoadScene);
    }

    private void LoadScene()
    {
        // Turning off the button component keeps a further click from starting a second load.
        startBTN.enabled = false;

        StartCoroutine(DoLoadScene());
    }

    private IEnumerator DoLoadScene()
    {
        if (FirstStart())
        {
            LoadingManager.instance.LoadScene(gameVersionConfig.activeLevelList.intro);
        }
        else
        {
            LoadingManager.instance.LoadScene(gameVersionConfig.activeLevelList.levelSelect);
        }

        yield return null;
    }

    /// <summary>
    /// Counts as a first start only when exactly one stage is recorded as cleared; for example, a
    /// length of 0 or 2 returns false.
    /// </summary>
    private bool FirstStart()
    {
        if (progressStore.ClearedStages.Length == 1)
        {
            return true;
        }

        return false;
    }

    #endregion
}
