using UnityEngine;

/// <summary>
/// The score an AI gave a tile, kept for the GizmoDrawer.
/// </summary>
[System.Serializable]
public class Field
{
    public Vector3Int pos;
    public float score;

    public Field(Vector3Int _pos, float _score)
    {
        pos = _pos;
        score = _score;
    }
}
