/*
 * Keeps one LoadingManager alive across scenes and starts asynchronous scene loads through it,
 * either by scene name or through a LevelInfos entry.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Ui
{
}

/// <summary>
/// Loads scenes asynchronously; one instance survives every scene load.
/// </summary>
public class LoadingManager : MonoBehaviour
{
    public static LoadingManager instance;

    private void Awake()
    {
        // A second copy, such as one from a scene that contains it being loaded again, destroys
        // itself and returns so the first instance stays.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        // Surviving the load keeps the loading coroutine running while the old scene is unloaded.
        DontDestroyOnLoad(gameObject);
    }

    public void LoadScene(LevelInfos level)
    {
        LoadScene(level.LevelName());
    }

    public void LoadScene(string sceneName)
    {
        StartCoroutine(DoLoadScene(sceneName));
    }

    private IEnumerator DoLoadScene(string sceneName)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
        while (!operation.isDone)
        {
            yield return null;
        }
    }
}
