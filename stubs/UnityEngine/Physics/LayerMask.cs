// Stand-in for UnityEngine.LayerMask (Unity engine): a bit mask of layers, with the layer name table of
// this project (Unity's built-in layers, then the project's own layers from 6 on).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        [SerializeField] int m_Mask;

        static readonly string[] names = CreateNames();
        static string[] CreateNames()
        {
            var n = new string[32];
            n[0] = "Default";
            n[1] = "TransparentFX";
            n[2] = "Ignore Raycast";
            n[4] = "Water";
            n[5] = "UI";
            n[6] = "Bricks";   // the project's own layer (TriggerAppear)
            return n;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

        /// <summary>The layer index of a name, -1 when no layer has that name.</summary>
        public static int NameToLayer(string layerName)
        {
            if (layerName == null) return -1;
            return Array.IndexOf(names, layerName);
        }

        public override string ToString() => m_Mask.ToString();
    }
}
