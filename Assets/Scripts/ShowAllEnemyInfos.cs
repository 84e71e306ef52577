using UnityEngine;

/// <summary>
/// The detailed info objects of one enemy (attack and move fields, stats), shown while the enemy
/// is selected or revealed.
/// </summary>
public class ShowAllEnemyInfos : MonoBehaviour
{
    [SerializeField] private GameObject[] infoObjects;

    public void ShowAll(bool show)
    {
        foreach (var info in infoObjects)
        {
            info.SetActive(show);
        }
    }
}
