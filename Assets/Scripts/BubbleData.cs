using System;
using UnityEngine;

// struct to store animation data for object bubbles

[Serializable]
public struct BubbleData
{
    /// <summary>
    /// fields are serialized by name, so renaming one drops the clip already set in existing assets
    /// </summary>
    public AnimationClip idleAnimationClip;
    public AnimationClip appearAnimationClip;
    public AnimationClip hideAnimationClip;
    public AnimationClip loadingAnimationClip;
}

/// <summary>
/// values are stored as their int index, so add new states at the end only
/// </summary>
public enum BubbleState
{
    Idle, Appear, Hide, Loading
}
