/*
 * Contract for placing a given bomb definition at an integer tile position.
 */
using UnityEngine;

public interface IToolBombPlacer
{
    void PlaceBomb(BombBase _bombBase, Vector3Int _position);
}
