/*
 * Keeps the LevelInfos that DrivenEndTrigger passes in and wires three buttons: the next-stage
 * button loads that level through GameManager, level select goes through GameManager's save path,
 * and the shop button hides the canvas. Listeners added in Start are removed in OnDestroy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the end canvas when DrivenEndTrigger fires and moves to the GameOverScreen state.
/// </summary>
public class LevelEndScreen : MonoBehaviour
{
    [SerializeField] private Canvas canvas;
    [SerializeField] private Button BTNLevelselect;
    [SerializeField] private Button BTNNextStage;
    [SerializeField] private Button BTNShopExit;

    /// <summary>
    /// Set only in InitScreen and passed unchanged to GameManager.LoadScene.
    /// </summary>
    private LevelInfos levelToLoad;

    void Start()
    {
        DrivenEndTrigger.OnTriggerScene += InitScreen;
        BTNNextStage.onClick.AddListener(LoadScene);
        BTNLevelselect.onClick.AddListener(LoadLevelSelect);
        BTNShopExit.onClick.AddListener(StartShop);
    }

    void OnDestroy()
    {
        DrivenEndTrigger.OnTriggerScene -= InitScreen;
        BTNNextStage.onClick.RemoveListener(LoadScene);
        BTNLevelselect.onClick.RemoveListener(LoadLevelSelect);
        BTNShopExit.onClick.RemoveListener(StartShop);
    }

    private void InitScreen(LevelInfos levelInfos)
    {
        // Reports the finished level before the state change and before the canvas is shown.
        GameEventManager.instance.LevelFinished();

        StateManager.instance.ChangeState(GameStates.GameOverScreen);

        levelToLoad = levelInfos;

        canvas.enabled = true;
    }

    private void StartShop()
    {
        canvas.enabled = false;
        // The canvas is hidden first, so the end screen is not left showing during the Shop state.
        StateManager.instance.ChangeState(GameStates.Shop);
    }

    private void LoadScene()
    {
        GameManager.instance.LoadScene(levelToLoad);
    }

    private void LoadLevelSelect()
    {
        // On the last stage this leads to the finish screen instead, and the current stage is
        // marked cleared and saved first.
        GameManager.instance.SaveAndLoadFollwing();
    }
}
