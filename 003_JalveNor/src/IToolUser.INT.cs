using UnityEngine;

/// <summary>
/// Contract between a tool and whoever uses it, so tool effects can aim, shoot, spawn objects and
/// move the user without knowing the concrete user.
/// </summary>
public interface IToolUser
{
    Vector3 GetPosition();
    Vector3Int GetTilePosition();
    void Shoot(BulletStats bulletStats, Vector3Int _dir);
    void AddObjectToScene(GameObject newGameObject, Vector3Int tilePos);
    GameObject GetUserGameObject();
    Vector3 GetAimDir();
    void BeamTo(Vector3Int tilePos);
    PlayerStats GetStats();
    DrinkSetupUi GetSelectedIngredient();
    void FillAllDrinks();
    void SetAnimtorLookDir(Vector3 animtorLookDir);
    void AddKey(KeyEnums doorKey);
    void AddBrainCells(int cellsToAdd);
    bool CanAddBrainCells();
    void SpawnTimedBomb(Vector3Int tilePos, BombBase bombBase);
}
