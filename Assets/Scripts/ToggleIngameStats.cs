/*
 * Shows or hides a group of stat displays whenever the show-enemy-info event fires, following the
 * flag it passes.
 */
using UnityEngine;

public class ToggleIngameStats : MonoBehaviour
{
    [SerializeField] private GameObject toggleGRP;

    private void Start()
    {
        GameEventManager.instance.OnShowEnemyInfosPressed += Show;
    }
    
    private void OnDestroy()
    {
        GameEventManager.instance.OnShowEnemyInfosPressed -= Show;
    }

    private void Show(bool showing)
    {
        toggleGRP.SetActive(showing);
    }
}
