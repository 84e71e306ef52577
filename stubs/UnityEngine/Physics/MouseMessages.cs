// Part of the stand-in for the Unity engine's mouse messages: OnMouseEnter and OnMouseExit. Each frame (on the
// engine's fixed step) the collider under the mouse pointer is found: the nearest box that the main camera's ray
// through Input.mousePosition enters (triggers too while Physics.queriesHitTriggers; not on the Ignore Raycast
// layer). When it is another one than the frame before, the old one gets OnMouseExit and the new one OnMouseEnter,
// sent to the behaviours on the collider's GameObject.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class MouseMessages
    {
        static Collider over;

#pragma warning disable CA2255 // the stand-in hooks itself onto the engine clock when the assembly loads
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Init()
        {
            Engine.FixedStep += Step;
            Engine.Resetting += () => over = null;
        }

        static void Step()
        {
            Collider now = null;
            Camera cam = Camera.main;
            if (cam)
            {
                Vector3 screen = Input.mousePosition;
                Vector3 from = cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0));
                Vector3 along = cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 1)) - from;
                if (Physics.Raycast(from, along, out RaycastHit hit, Mathf.Infinity, Physics.DefaultRaycastLayers)) now = hit.m_Collider;
            }
            if (now == over) return;
            Collider old = over;
            over = now;
            if (old) Send(old, "OnMouseExit");
            if (now) Send(now, "OnMouseEnter");
        }

        static void Send(Collider collider, string message)
        {
            foreach (MonoBehaviour mb in collider.gameObject.GetComponents<MonoBehaviour>())
                if (mb) Engine.CallMessage(mb, message, null);
        }
    }
}
