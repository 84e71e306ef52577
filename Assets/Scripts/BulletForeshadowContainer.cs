/*
 * Shows a trail of pooled marker objects that slide out from a start cell to target cells, and
 * hides them when this enemy dies or the player dies. All three Show overloads share markPool.
 * Each one first grows the pool with new prefab instances if needed, then activates marks from
 * index 0, snaps each mark to startPos and starts a MoveTo coroutine toward its target.
 * GetActiveMarks reads back where the active marks currently are. The subscriptions made in Start
 * are removed in OnDestroy, so damageHandler and GameEventManager.instance must exist by Start.
 */
using static GameStates;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletForeshadowContainer : MonoBehaviour
{
    private List<GameObject> markPool = new List<GameObject>();
    [SerializeField] private GameObject markPrefab;
    [SerializeField] private DamageHandlerEnemy damageHandler;


    /// <summary>
    /// In the editor, fills an empty damageHandler with the DamageHandlerEnemy on the same
    /// GameObject.
    /// </summary>
    private void OnValidate()
    {
        if (damageHandler == null)
        {
            damageHandler = GetComponent<DamageHandlerEnemy>();
        }
    }

    private void Start()
    {
        damageHandler.OnDied += Hide;
        GameEventManager.instance.OnPlayerDied += GotDieEvent;
    }

    private void OnDestroy()
    {
        damageHandler.OnDied -= Hide;
        GameEventManager.instance.OnPlayerDied -= GotDieEvent;
    }

    public void Show(bool show, Vector3Int startPos, Vector3Int direction, int length)
    {
        // When the pool is too small it grows; the marks created earlier stay in it.
        if (markPool.Count < length)
        {
            for (int i = markPool.Count; i < length; i += 1)
            {
                markPool.Add(Instantiate(markPrefab));
            }
        }

        for (int i = 0; i < length; i += 1)
        {
            markPool[i].SetActive(show);
            // Example: startPos (0,0,0), direction (1,0,0) and length 3 give targets (1,0,0),
            // (2,0,0) and (3,0,0), so the start cell itself is never a target.
            var aimPos = startPos + direction * (i + 1);
            markPool[i].transform.position = startPos;
            StartCoroutine(MoveTo(markPool[i].transform,  aimPos));
        }
    }

    /// <summary>
    /// This is a lazy iterator, so positions are read during enumeration: a mark that is still
    /// sliding yields its current position converted with ToVector3Int, not its target.
    /// </summary>
    public IEnumerable<Vector3Int> GetActiveMarks()
    {
        foreach (var mark in markPool)
        {
            if (mark.activeSelf)
            {
                Debug.Log(mark.transform.position.ToVector3Int());
                yield return mark.transform.position.ToVector3Int();
            }
        }
    }

    /// <summary>
    /// Fills the pool direction by direction through one shared index. With directions up and right
    /// and length 2, marks 0–1 go up and marks 2–3 go right, so the pool needs length *
    /// directions.Length marks.
    /// </summary>
    public void Show(bool show, Vector3Int startPos, Vector3Int[] directions, int length)
    {
        if (markPool.Count < length * directions.Length)
        {
            for (int i = markPool.Count; i < length * directions.Length; i += 1)
            {
                markPool.Add(Instantiate(markPrefab));
            }
        }

        int markIndex = 0;
        for (int dirIndex = 0; dirIndex < directions.Length; dirIndex += 1)
        {
            var direction = directions[dirIndex];

            for (int i = 0; i < length; i += 1)
            {
                // This guard never trips after the resize above; it only keeps the shared counter
                // markIndex inside the pool.
                if (markIndex < markPool.Count)
                {
                    markPool[markIndex].SetActive(show);
                    var aimPos = startPos + direction * (i + 1);
                    markPool[markIndex].transform.position = startPos;
                    StartCoroutine(MoveTo(markPool[markIndex].transform, aimPos));
                    markIndex += 1;
                }
            }
        }
    }

    /// <summary>
    /// Progress reaches 1 after about one second at speed 1. Each frame Slerps from the transform's
    /// current position by a growing fraction, so the approach speeds up toward the end; the final
    /// assignment lands exactly on aimPos.
    /// </summary>
    private IEnumerator MoveTo(Transform transformObject, Vector3 aimPos)
    {
        var speed = 1f;
        float progress = 0f;

        while (progress < 1f)
        {
            transformObject.position = Vector3.Slerp(transformObject.position, aimPos, progress);
            progress += Time.deltaTime * speed;
            yield return null;
        }

        transformObject.position = aimPos;

        yield return null;
    }

    /// <summary>
    /// Targets are given directly: mark i slides from startPos to positions[i].
    /// </summary>
    public void Show(bool show, Vector3Int startPos, Vector3Int[] positions)
    {
        if (markPool.Count < positions.Length)
        {
            for (int i = markPool.Count; i < positions.Length; i += 1)
            {
                markPool.Add(Instantiate(markPrefab));
            }
        }

        for (int i = 0; i < positions.Length; i += 1)
        {
            markPool[i].SetActive(show);
            var aimPos = positions[i];

            markPool[i].transform.position = startPos;
            StartCoroutine(MoveTo(markPool[i].transform, aimPos));
        }
    }

    /// <summary>
    /// Has the same parameters as OnPlayerDied; it ignores them and hides every mark.
    /// </summary>
    private void GotDieEvent(GameObject player = null, GameObject killer = null)
    {
        Hide();
    }

    /// <summary>
    /// Deactivates every mark in the pool, including marks beyond the count used by the last Show.
    /// </summary>
    public void Hide()
    {
        for (int i = 0; i < markPool.Count; i += 1)
        {
            markPool[i].SetActive(false);
        }
    }
}
