using UnityEngine;

namespace JalveNor.Lorvatix.Map
{
    /// <summary>
    /// One tile in the A* search: how it was reached and what it is expected to cost.
    /// </summary>
    internal class PathNode
    {
        public readonly Vector3Int position;
        public readonly PathNode parent;
        public readonly int stepsFromStart;
        public readonly float estimatedTotal;
        public readonly int order;

        public PathNode(Vector3Int _position, PathNode _parent, int _stepsFromStart, float _estimateToTarget, int _order)
        {
            position = _position;
            parent = _parent;
            stepsFromStart = _stepsFromStart;
            estimatedTotal = _stepsFromStart + _estimateToTarget;
            order = _order;
        }
    }
}
