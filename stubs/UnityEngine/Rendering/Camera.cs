// Stand-in for UnityEngine.Camera and UnityEngine.Screen (Unity engine): a camera holds its settings and maps
// between screen and world points for a fixed 1920 x 1080 screen; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Camera : Behaviour
    {
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] int m_CullingMask = -1;

        static Camera mainCache;

        /// <summary>The enabled camera tagged "MainCamera" first, else the first enabled camera, else null. As in Unity, the
        /// main camera found is kept while it stays enabled, active and tagged, so the scene is not searched every call.</summary>
        public static Camera main
        {
            get
            {
                if (mainCache && mainCache.enabled && mainCache.gameObject.activeInHierarchy && mainCache.CompareTag("MainCamera")) return mainCache;
                Camera[] all = Engine.FindAll<Camera>(false).Where(c => c.enabled).ToArray();
                return mainCache = all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }

        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        // Half the view's height at a distance along the view (the orthographic size, or the frustum's at that depth).
        float HalfHeight(float depth) => m_Orthographic ? m_OrthographicSize : depth * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>A screen point (pixels; z = distance from the camera) to the world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            Transform t = transform;
            float x = (position.x / pixelWidth - 0.5f) * 2f * h * aspect;
            float y = (position.y / pixelHeight - 0.5f) * 2f * h;
            return t.position + t.right * x + t.up * y + t.forward * position.z;
        }

        /// <summary>A world point to the screen (pixels; z = distance from the camera): the inverse of ScreenToWorldPoint.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            float depth = Vector3.Dot(d, t.forward);
            float h = HalfHeight(depth);
            float x = Vector3.Dot(d, t.right) / (2f * h * aspect) + 0.5f;
            float y = Vector3.Dot(d, t.up) / (2f * h) + 0.5f;
            return new Vector3(x * pixelWidth, y * pixelHeight, depth);
        }
    }
}
