// Stand-in for Cinemachine 3 (Unity.Cinemachine): CinemachineCamera (Priority, Follow, target warps,
// PreviousStateIsValid), CinemachinePositionComposer, impulses (CinemachineImpulseSource and -Listener),
// CinemachineBrain and CinemachineBlendDefinition. No rendering: the brain picks the live camera (highest
// priority among enabled cameras, the most recently enabled on a tie) and, while enabled, in LateUpdate lets its
// position composer move it after its Follow target, then puts its own transform where the live camera is, shaken
// by the impulses when the live camera listens to them (a cut; blends are not simulated). A camera without a
// composer stays where it is put.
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

        /// <summary>False makes the next update cut to its goal without damping (false until the first update).</summary>
        public bool PreviousStateIsValid { get; set; }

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
            CinemachinePositionComposer composer = live.GetComponent<CinemachinePositionComposer>();
            if (composer && live.Follow) composer.Place(live, GetComponent<Camera>(), Time.deltaTime);
            live.PreviousStateIsValid = true;
            CinemachineImpulseListener listener = live.GetComponent<CinemachineImpulseListener>();
            transform.position = live.transform.position + (listener ? CinemachineImpulseSource.SignalAt(Time.time) * listener.Gain : Vector3.zero);
            transform.rotation = live.transform.rotation;
        }
    }

    /// <summary>
    /// Keeps the Follow target inside the dead zone (a share of the screen around its centre) at CameraDistance
    /// along the view, moving the camera with Damping (seconds, per camera axis: right, up, forward).
    /// </summary>
    public class CinemachinePositionComposer : MonoBehaviour
    {
        public float CameraDistance = 10f;
        public Vector3 Damping = Vector3.one;
        public ScreenComposerSettings Composition;

        internal void Place(CinemachineCamera cam, Camera view, float deltaTime)
        {
            Transform t = cam.transform;
            Vector3 d = cam.Follow.position - t.forward * CameraDistance - t.position;
            float x = Vector3.Dot(d, t.right), y = Vector3.Dot(d, t.up), z = Vector3.Dot(d, t.forward);
            if (Composition.DeadZone.Enabled && view)
            {
                float halfHeight = view.orthographicSize;
                x = Beyond(x, Composition.DeadZone.Size.x * halfHeight * view.aspect);
                y = Beyond(y, Composition.DeadZone.Size.y * halfHeight);
            }
            if (cam.PreviousStateIsValid)
            {
                x = Damp(x, Damping.x, deltaTime);
                y = Damp(y, Damping.y, deltaTime);
                z = Damp(z, Damping.z, deltaTime);
            }
            t.position += t.right * x + t.up * y + t.forward * z;
        }

        static float Beyond(float offset, float half) => offset > half ? offset - half : offset < -half ? offset + half : 0f;

        // The share of the way covered this frame, so that after dampTime about 1% is left.
        static float Damp(float offset, float dampTime, float deltaTime) => dampTime <= 0 ? offset : offset * (1f - (float)Math.Exp(-4.6f * deltaTime / dampTime));
    }

    [Serializable]
    public struct ScreenComposerSettings
    {
        [Serializable]
        public struct DeadZoneSettings
        {
            public bool Enabled;
            /// <summary>Width and height as shares of the screen.</summary>
            public Vector2 Size;
        }
        public DeadZoneSettings DeadZone;
    }

    /// <summary>Sends an impulse: listening cameras shake along its velocity, fading out over ImpulseDuration.</summary>
    public class CinemachineImpulseSource : MonoBehaviour
    {
        static readonly List<(float start, float duration, Vector3 velocity)> impulses = new List<(float, float, Vector3)>();
        static CinemachineImpulseSource() { Engine.Resetting += impulses.Clear; }

        public Vector3 DefaultVelocity = Vector3.down;
        public CinemachineImpulseDefinition ImpulseDefinition = new CinemachineImpulseDefinition();

        public void GenerateImpulse() => GenerateImpulseWithVelocity(DefaultVelocity);
        public void GenerateImpulseWithVelocity(Vector3 velocity) => impulses.Add((Time.time, ImpulseDefinition.ImpulseDuration, velocity));

        /// <summary>The sum of the running impulses at that time: three swings that die away.</summary>
        internal static Vector3 SignalAt(float time)
        {
            impulses.RemoveAll(i => time - i.start >= i.duration);
            Vector3 sum = Vector3.zero;
            foreach (var i in impulses)
            {
                float k = (time - i.start) / i.duration;
                sum += i.velocity * (Mathf.Sin(k * Mathf.PI * 3f) * (1f - k));
            }
            return sum;
        }
    }

    [Serializable]
    public class CinemachineImpulseDefinition
    {
        public float ImpulseDuration = 0.2f;
    }

    /// <summary>On a CinemachineCamera: the camera takes the impulses' shake, scaled by Gain.</summary>
    public class CinemachineImpulseListener : MonoBehaviour
    {
        public float Gain = 1f;
    }

    [Serializable]
    public struct CinemachineBlendDefinition { }
}
