using System;
using UnityEngine;

/// <summary>
/// A group of moving platforms: the MovingPLFs in its hierarchy. The driver moves each platform
/// itself; the group, set up by the driver's Init, reports every move of one of its platforms
/// through OnPlatformMoved (the platform's GameObject), which the sound listens to.
/// </summary>
public class DrivenMovingGrp : MonoBehaviour
{
    public static Action<GameObject> OnPlatformMoved;

    private MovingPLF[] platforms;

    public void Init()
    {
        platforms = GetComponentsInChildren<MovingPLF>();
        foreach (MovingPLF platform in platforms)
        {
            // Unsubscribe first so a second Init does not report each move twice.
            platform.OnMoved -= PlatformMoved;
            platform.OnMoved += PlatformMoved;
        }
    }

    private void OnDestroy()
    {
        if (platforms == null)
        {
            return;
        }
        foreach (MovingPLF platform in platforms)
        {
            if (platform)
            {
                platform.OnMoved -= PlatformMoved;
            }
        }
    }

    private void PlatformMoved(MovingPLF platform)
    {
        OnPlatformMoved?.Invoke(platform.gameObject);
    }
}
