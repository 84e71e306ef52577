/*
 * Shows field markers from a fixed pool of 100 Mark instances, created hidden in Awake and
 * parented to this object's parent. The position-list MarkFields rewrites markers from index 0 on
 * each call, while the GameObject MarkFields places them round-robin from a cursor kept between
 * calls and hides nothing; Flush hides every marker.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToolFeedback : MonoBehaviour
{
    [SerializeField] Mark markPrefab;
    List<Mark> markPool = new List<Mark>();
    private int markID = 0;
    private int poolSize = 100;

    public void Awake()
    {
        for (int i = 0; i < poolSize; i++)
        {
            Mark newMark = Instantiate(markPrefab);
            newMark.transform.SetParent(transform.parent);
            markPool.Add(newMark);
            newMark.Show(MarkStates.OFF);
        }
    }

    /// <summary>
    /// Every listed position gets the same state; markers past the list's end are hidden.
    /// </summary>
    public void MarkFields(List<Vector3Int> posToBeAffected, MarkStates markState)
    {
        // Positions beyond the pool's 100 markers get no marker.
        for (int i = 0; i < markPool.Count; i++)
        {
            if (i < posToBeAffected.Count)
            {
                markPool[i].Show(markState);
                markPool[i].transform.position = posToBeAffected[i];
            }
            else
            {
                markPool[i].Show(MarkStates.OFF);
            }
        }
    }

    /// <summary>
    /// Earlier markers stay visible, and more than 100 fields wrap and move the oldest ones;
    /// calling Flush first clears earlier marks.
    /// </summary>
    public void MarkFields(IEnumerable<GameObject> fields, MarkStates markState)
    {
        foreach (GameObject field in fields)
        {
            SetMark(field.transform.position, markState);
        }
    }

    private void SetMark(Vector3 pos, MarkStates markState)
    {
        markPool[markID].transform.position = pos;
        markPool[markID].Show(markState);

        markID++;
        if (markID >= markPool.Count)
        {
            markID = 0;
        }
    }

    public void Flush()
    {
        for (int i = 0; i < markPool.Count; i++)
        {
            markPool[i].Show(MarkStates.OFF);
        }
    }
}
