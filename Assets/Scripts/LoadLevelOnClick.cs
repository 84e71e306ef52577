/*
 * Loads a named scene through the shared loading manager, either when the chosen key goes down in
 * a frame or when Load is called directly, for example from a UI event.
 */
using UnityEngine;


public class LoadLevelOnClick : MonoBehaviour
{
    #region Fields

    [SerializeField] string levelToLoad;
    [SerializeField] private KeyCode keyToPressForLoad;

    #endregion

    #region Methods

    void OnValidate()
    {
        Debug.Log("VALIDATE");
    }

    bool IsLevelInBuildSettings(string levelName)
    {
        return false;
    }

    void Update()
    {
        if (Input.GetKeyDown(keyToPressForLoad))
        {
            Load();
        }
    }

    public void Load()
    {
        LoadingManager.instance.LoadScene(levelToLoad);
    }

    #endregion
}
