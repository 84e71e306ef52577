using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The tiles an enemy threatens: its attack pattern (AiSettingsContainer) laid around the tile its
/// MapEntity stands on, as long as the enemy is alive and active. AttackZoneManager asks it for
/// the player's danger; TriggerBlink shows the area for a moment (an enemy appearing, the enemy
/// that killed the player).
/// </summary>
public class CombatArea : MonoBehaviour
{
    [SerializeField] private AiSettingsContainer aiSettings;
    [SerializeField] private MapEntity myEntity;
    [SerializeField] private DrivenBehaviour driven;
    [SerializeField] private GameObject markPrefab;
    [SerializeField] private int blinkCount = 3;
    [SerializeField] private float blinkTime = 0.15f;

    private List<GameObject> marks = new List<GameObject>();

    private void OnValidate()
    {
        if (aiSettings == null)
        {
            aiSettings = GetComponent<AiSettingsContainer>();
        }
        if (myEntity == null)
        {
            myEntity = GetComponent<MapEntity>();
        }
        if (driven == null)
        {
            driven = GetComponent<DrivenBehaviour>();
        }
    }

    public bool IsThreatening()
    {
        return driven.GetIsActive() && !driven.isDead;
    }

    public IEnumerable<Vector3Int> GetThreatenedTiles()
    {
        Vector3Int tilePos = myEntity.GetTilePos();
        foreach (Vector3Int offset in aiSettings.AttackPattern)
        {
            yield return tilePos + offset;
        }
    }

    public bool Threatens(Vector3Int tilePos)
    {
        return IsThreatening() && GetThreatenedTiles().Contains(tilePos);
    }

    /// <summary>
    /// Marks the threatened tiles and lets them blink blinkCount times; a new blink restarts it.
    /// </summary>
    public void TriggerBlink()
    {
        StopAllCoroutines();
        StartCoroutine(Blink());
    }

    private IEnumerator Blink()
    {
        List<Vector3Int> tiles = GetThreatenedTiles().ToList();
        while (marks.Count < tiles.Count)
        {
            marks.Add(Instantiate(markPrefab));
        }
        for (int i = 0; i < marks.Count; i++)
        {
            marks[i].SetActive(false);
            if (i < tiles.Count)
            {
                marks[i].transform.position = tiles[i];
            }
        }

        for (int blink = 0; blink < blinkCount; blink++)
        {
            for (int i = 0; i < tiles.Count; i++)
            {
                marks[i].SetActive(true);
            }
            yield return new WaitForSeconds(blinkTime);
            for (int i = 0; i < tiles.Count; i++)
            {
                marks[i].SetActive(false);
            }
            yield return new WaitForSeconds(blinkTime);
        }
    }
}
