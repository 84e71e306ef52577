/*
 * Shows a configurable in-game text at the grid position where reinforcements arrive. Start
 * subscribes to GameEventManager's troop event, and OnDestroy unsubscribes.
 */
using UnityEngine;

public class GameplayEventVisualFeedback : MonoBehaviour
{
    [SerializeField] private string troopsWhereSendText = "Verstärkung ist eingetroffen";
    
    // Start is called before the first frame update
    void Start()
    {
        GameEventManager.instance.OnNewTroopsWhereSent += OnTroopsWhereSent;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnNewTroopsWhereSent -= OnTroopsWhereSent;
    }

    private void OnTroopsWhereSent(Vector3Int troopsPos)
    {
        FxManager.instance.PlayerIngameText(troopsPos, troopsWhereSendText);
    }
}
