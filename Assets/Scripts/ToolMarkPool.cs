/*
 * Scene singleton pool of TargetMark copies: Awake publishes the instance, and Start creates 30
 * inactive copies of the pattern mark for callers to reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToolMarkPool : MonoBehaviour
{
    [SerializeField] TargetMark patternMark;

    List<TargetMark> markPool = new List<TargetMark>();

    public static ToolMarkPool instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        FillPools();
    }

    void FillPools()
    {
        int poolCount = 30;
        markPool = new List<TargetMark>();
        for (int i = 0; i < poolCount; i++)
        {
            var newMark = Instantiate(patternMark);

            newMark.gameObject.SetActive(false);
            markPool.Add(newMark);

        }
    }

    /// <summary>
    /// Returns the first inactive mark without activating it, so the caller must activate it or the
    /// next call hands out the same one; returns null before Start fills the pool or when all 30
    /// are active.
    /// </summary>
    public TargetMark GetMark()
    {
        for (int i = 0; i < markPool.Count; i++)
        {
            if (!markPool[i].gameObject.activeInHierarchy)
            {
                return markPool[i];
            }
        }

        return null;
    }

}
