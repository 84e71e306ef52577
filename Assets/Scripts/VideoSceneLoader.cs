/*
 * Plays a video. When the video reaches its end or the skip action is pressed, it stops the video
 * and loads the next scene by name through the loading manager.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class VideoSceneLoader : MonoBehaviour
{
    #region Fields

    [SerializeField] private VideoPlayer videoPlayer;
    [SerializeField] private Object scene;
    [SerializeField] private string sceneToLoad;
    [SerializeField] private InputActionReference inputActionToSkipp;

    #endregion

    #region Fields

    private bool isLoading = false;

    #endregion

    #region Properties
    public string LevelName
    {
        get => sceneToLoad;
    }

    #endregion

    #region Methods

    void OnValidate()
    {
        // In the editor, a scene asset dropped into this field fills the name string that is used
        // at runtime.
        if (scene != null)
        {
            sceneToLoad = scene.name;
        }
    }

    private void Start()
    {
        if (videoPlayer == null)
        {
            Debug.LogError("Kein VideoPlayer zugewiesen!");
            return;
        }

        videoPlayer.Play();
    }

    void OnEnable()
    {
        videoPlayer.loopPointReached += OnVideoFinished;
    }

    void OnDisable()
    {
        videoPlayer.loopPointReached -= OnVideoFinished;
    }

    void Update()
    {
        // isLoading stops repeated skip presses once loading has started.
        if (inputActionToSkipp.action.WasPressedThisFrame() & !isLoading)
        {
            LoadNextScene();
        }
    }

    void OnVideoFinished(VideoPlayer vp)
    {
        LoadNextScene();
    }

    void LoadNextScene()
    {
        // Without a name nothing loads and an error is logged; the video keeps playing or stays
        // stopped as it was.
        if (!string.IsNullOrEmpty(LevelName))
        {
            videoPlayer.Stop();
            isLoading = true;
            LoadingManager.instance.LoadScene(LevelName);
        }
        else
        {
            Debug.LogError("Der Name der nächsten Szene ist nicht angegeben!");
        }

    }

    #endregion
}
