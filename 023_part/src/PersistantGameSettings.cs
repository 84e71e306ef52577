using System;
using UnityEngine;

/// <summary>
/// The player's options that CamShake reads. Must be awake before CamShake.Start.
/// </summary>
public class PersistantGameSettings : MonoBehaviour
{
    public static PersistantGameSettings instance;

    public Action<bool> OnCamShakeChanged;

    [SerializeField]
    private bool camShake = true;

    private void Awake()
    {
        instance = this;
    }

    public bool GetCamShake()
    {
        return camShake;
    }
}
