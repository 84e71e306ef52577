/*
 * Once started, waits waitTime seconds (three by default), then has the loading manager load the
 * start menu from the active level list.
 */
using System.Collections;
using UnityEngine;

public class LoadLevelAfterTime : MonoBehaviour
{
    #region Fields

    [SerializeField] private float waitTime = 3f;
    [SerializeField] private GameVersionConfig config;

    #endregion

    #region Methods

    IEnumerator Start()
    {
        yield return new WaitForSeconds(waitTime);
        LoadingManager.instance.LoadScene(config.activeLevelList.startMenu);
    }

    #endregion
}
