/*
 * Base class that gives every sorter one position-based sorting formula.
 */
using UnityEngine;

public class SpriteSorting : MonoBehaviour {

    /// <summary>
    /// Truncates z times 10 and y toward zero, then weights z by -10 and y by 10, so a larger z
    /// gives a lower order. For example, (0, 2.7, 1.25) gives 12 * -10 + 2 * 10 = -100.
    /// </summary>
    public int GetSortingLayer(Vector3 position) {
        return (int)(position.z * 10f) * -10 + (int)position.y * 10;
    }
}
