// Stand-in for Cinemachine 3 (Unity.Cinemachine): CinemachineCamera (Priority, Follow, LookAt, target warps),
// CinemachineBrain and CinemachineBlendDefinition. No rendering: the brain picks the live camera (highest
// priority among enabled cameras, the most recently enabled on a tie) and, while enabled, puts its own
// transform where the live camera is in LateUpdate (a cut; blends are not simulated). The cameras have no
// position or aim components, so they stay where they are put.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Unity.Cinemachine
{
    /// <summary>A camera's priority; the game assigns an int (`cam.Priority = 10`).</summary>
    [Serializable]
    public struct PrioritySettings
    {
        public bool Enabled;
        public int m_Value;
        public int Value { get => Enabled ? m_Value : 0; set { m_Value = value; Enabled = true; } }
        public static implicit operator int(PrioritySettings p) => p.Value;
        public static implicit operator PrioritySettings(int value) => new PrioritySettings { Enabled = true, m_Value = value };
        public override string ToString() => Value.ToString();
    }

    public class CinemachineCamera : MonoBehaviour
    {
        static int enableCounter;

        public PrioritySettings Priority;
        public Transform Follow;
        internal int enabledOrder;

        /// <summary>The last warp the game reported (target, delta); null before any.</summary>
        public (Transform target, Vector3 delta)? LastTargetWarp { get; private set; }

        /// <summary>The enabled cameras, so the brain need not search the scene every frame.</summary>
        internal static readonly List<CinemachineCamera> enabledCameras = new List<CinemachineCamera>();

        void OnEnable()
        {
            enabledOrder = ++enableCounter;
            enabledCameras.Add(this);
        }

        void OnDisable() => enabledCameras.Remove(this);

        /// <summary>Told that a target jumped by positionDelta, so the camera does not damp across the jump.</summary>
        public void OnTargetObjectWarped(Transform target, Vector3 positionDelta) => LastTargetWarp = (target, positionDelta);
    }

    public class CinemachineBrain : MonoBehaviour
    {

        /// <summary>The enabled camera with the highest priority (the most recently enabled on a tie), or null.</summary>
        public CinemachineCamera ActiveVirtualCamera => CinemachineCamera.enabledCameras
            .Where(c => c && c.isActiveAndEnabled)
            .OrderByDescending(c => (int)c.Priority).ThenByDescending(c => c.enabledOrder)
            .FirstOrDefault();

        void LateUpdate()
        {
            CinemachineCamera live = ActiveVirtualCamera;
            if (live == null) return;
            transform.position = live.transform.position;
            transform.rotation = live.transform.rotation;
        }
    }

    [Serializable]
    public struct CinemachineBlendDefinition
    {
        public enum Styles { Cut, EaseInOut, EaseIn, EaseOut, HardIn, HardOut, Linear }
    }
}
