using System.Collections.Generic;
using Array2DEditor;
using UnityEngine;

/// <summary>
/// Reads pattern grids drawn in the inspector as tile offsets.
/// </summary>
public static class Array2DHelper
{
    /// <summary>
    /// Every ticked cell as an offset from the grid's centre cell: the column goes to x, the row to
    /// z (as AiSettingsContainer draws the pattern), the height stays 0. A 3x3 grid with only the
    /// centre ticked gives (0,0,0).
    /// </summary>
    public static List<Vector3Int> BoolArrayToVector3IntDir(this Array2DBool array)
    {
        List<Vector3Int> dirs = new List<Vector3Int>();
        if (array == null)
        {
            return dirs;
        }
        Vector2Int size = array.GridSize;
        int centerX = size.x / 2;
        int centerY = size.y / 2;
        for (int y = 0; y < size.y; y++)
        {
            for (int x = 0; x < size.x; x++)
            {
                if (array.GetCell(x, y))
                {
                    dirs.Add(new Vector3Int(x - centerX, 0, y - centerY));
                }
            }
        }
        return dirs;
    }
}
