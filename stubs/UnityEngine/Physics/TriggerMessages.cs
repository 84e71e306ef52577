// Part of the stand-in for Unity 3D physics: OnTriggerEnter/Stay/Exit(Collider). Each frame (on the engine's
// fixed step) the overlapping pairs of live colliders where at least one is a trigger are found; a new pair gets
// OnTriggerEnter, a lasting one OnTriggerStay, and a pair that ends (apart, disabled, inactive or destroyed) gets
// OnTriggerExit. The messages go to every MonoBehaviour (disabled ones too, as in Unity) on each collider's
// GameObject and on its attached Rigidbody's GameObject when that is another one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class TriggerMessages
    {
        // Pairs overlapping at the last step, keyed (lower id, higher id).
        static readonly Dictionary<(int, int), (Collider a, Collider b)> touching = new Dictionary<(int, int), (Collider, Collider)>();

#pragma warning disable CA2255 // the stand-in hooks itself onto the engine clock when the assembly loads
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Init()
        {
            Engine.FixedStep += Step;
            Engine.Resetting += () => { touching.Clear(); Collider.registry.Clear(); };
        }

        static void Step()
        {
            List<Collider> live = Physics.LiveColliders();
            var now = new Dictionary<(int, int), (Collider a, Collider b)>();
            if (live.Any(c => c.isTrigger))
            {
                // Sweep along x: sort by the boxes' left edges, and test only boxes whose x ranges meet.
                var boxes = live.Select(c => (c, box: c.WorldBox())).OrderBy(x => x.box.min.x).ToArray();
                for (int i = 0; i < boxes.Length; i++)
                {
                    float maxX = boxes[i].box.max.x;
                    for (int j = i + 1; j < boxes.Length && boxes[j].box.min.x < maxX; j++)
                    {
                        Collider a = boxes[i].c, b = boxes[j].c;
                        if (!a.isTrigger && !b.isTrigger) continue;
                        if (a.gameObject == b.gameObject) continue;
                        Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                        if (ra && ra == rb) continue;
                        if (!Physics.Overlaps(boxes[i].box, boxes[j].box)) continue;
                        if (a.GetInstanceID() > b.GetInstanceID()) (a, b) = (b, a);
                        now[(a.GetInstanceID(), b.GetInstanceID())] = (a, b);
                    }
                }
            }

            var exits = touching.Where(p => !now.ContainsKey(p.Key)).Select(p => p.Value).ToList();
            var enters = now.Where(p => !touching.ContainsKey(p.Key)).Select(p => p.Value).ToList();
            var stays = now.Where(p => touching.ContainsKey(p.Key)).Select(p => p.Value).ToList();
            touching.Clear();
            foreach (var p in now) touching[p.Key] = p.Value;

            foreach (var (a, b) in exits) Send(a, b, "OnTriggerExit");
            foreach (var (a, b) in enters) Send(a, b, "OnTriggerEnter");
            foreach (var (a, b) in stays) Send(a, b, "OnTriggerStay");
        }

        static void Send(Collider a, Collider b, string message)
        {
            Deliver(a, b, message);
            Deliver(b, a, message);
        }

        // Sends message(other) to the behaviours of self's GameObject and of its Rigidbody's GameObject.
        static void Deliver(Collider self, Collider other, string message)
        {
            if (!self || !self.gameObject) return;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (GameObject go in targets)
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                    if (mb) Engine.CallMessage(mb, message, other);
        }
    }
}
