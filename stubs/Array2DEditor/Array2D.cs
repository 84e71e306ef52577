// Stand-in for Array2DEditor (the Unity package that edits 2D grids in the inspector): Array2D<T> and
// Array2DBool, a serialized grid of cells. GetCell(x, y): x is the column, y the row (row 0 is the top row
// as the inspector draws it). The cells are a serialized array, so Instantiate copies them.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Array2DEditor
{
    [Serializable]
    public abstract class Array2D<T> : IEnumerable<T>
    {
        [SerializeField] private Vector2Int gridSize;
        [SerializeField] private T[] cells = new T[0];

        protected Array2D() { }
        protected Array2D(int width, int height)
        {
            if (width < 0 || height < 0) throw new ArgumentOutOfRangeException(nameof(width), "grid size must not be negative");
            gridSize = new Vector2Int(width, height);
            cells = new T[width * height];
        }

        /// <summary>x = number of columns, y = number of rows.</summary>
        public Vector2Int GridSize => gridSize;

        public T GetCell(int x, int y) => cells[Index(x, y)];
        public void SetCell(int x, int y, T value) => cells[Index(x, y)] = value;

        /// <summary>A copy of the cells indexed [y, x], row first, as the package gives it (GetLength(0) is the height).</summary>
        public T[,] GetCells()
        {
            var result = new T[gridSize.y, gridSize.x];
            for (int y = 0; y < gridSize.y; y++)
                for (int x = 0; x < gridSize.x; x++)
                    result[y, x] = cells[y * gridSize.x + x];
            return result;
        }

        int Index(int x, int y)
        {
            if (x < 0 || y < 0 || x >= gridSize.x || y >= gridSize.y)
                throw new IndexOutOfRangeException("Cell (" + x + ", " + y + ") is outside the " + gridSize.x + "x" + gridSize.y + " grid");
            return y * gridSize.x + x;
        }

        /// <summary>Row by row from the top, left to right.</summary>
        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < gridSize.x * gridSize.y; i++) yield return cells[i];
        }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    [Serializable]
    public class Array2DBool : Array2D<bool>
    {
        public Array2DBool() { }
        public Array2DBool(int width, int height) : base(width, height) { }

        /// <summary>
        /// A grid from text rows, top row first; 'x', 'X', '#', '1' or 'o' are true, anything else false
        /// (e.g. FromRows(".x.", "x.x", ".x.")). All rows must have the same length.
        /// </summary>
        public static Array2DBool FromRows(params string[] rows)
        {
            int height = rows.Length, width = height == 0 ? 0 : rows[0].Length;
            var grid = new Array2DBool(width, height);
            for (int y = 0; y < height; y++)
            {
                if (rows[y].Length != width) throw new ArgumentException("row " + y + " has " + rows[y].Length + " cells, the first has " + width);
                for (int x = 0; x < width; x++) grid.SetCell(x, y, "xX#1o".IndexOf(rows[y][x]) >= 0);
            }
            return grid;
        }
    }
}
