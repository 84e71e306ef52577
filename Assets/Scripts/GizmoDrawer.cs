using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the tile scores of the last AI evaluation (EvaluateBestAttackPos) in the scene view:
/// green for the best tile, shading to red for the worst.
/// </summary>
public class GizmoDrawer : MonoBehaviour
{
    public List<Field> fields = new List<Field>();

    private void OnDrawGizmos()
    {
        if (fields == null || fields.Count == 0)
        {
            return;
        }
        float min = float.MaxValue;
        float max = float.MinValue;
        foreach (Field field in fields)
        {
            min = Mathf.Min(min, field.score);
            max = Mathf.Max(max, field.score);
        }
        foreach (Field field in fields)
        {
            float t = max > min ? (field.score - min) / (max - min) : 1f;
            Gizmos.color = Color.Lerp(Color.red, Color.green, t);
            Gizmos.DrawCube(field.pos, new Vector3(0.3f, 0.3f, 0.3f));
        }
    }
}
