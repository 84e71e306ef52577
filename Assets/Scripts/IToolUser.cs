/*
 * Contract that tools call back into on their user. It covers position and aim queries, firing,
 * and spawning bombs and objects on the tile grid. It also covers teleporting, the damage
 * modifier, and bookkeeping for items, keys, drinks and brain cells.
 */
using UnityEngine;
using static GameStates;

// shootfunction etc...
public partial interface IToolUser
{
    public UnityEngine.Vector3 GetPosition();
    public UnityEngine.Vector3Int GetTilePosition();
    /// <summary>
    /// The direction here is an integer grid vector, not the float vector that GetAimDir returns.
    /// </summary>
    public void Shoot(BulletStats bulletStats, UnityEngine.Vector3Int _dir);
    public GameObject GetUserGameObject();
    public Vector3 GetAimDir();
    public void AddObjectToScene(GameObject gameObject, Vector3Int tilePos);
    public void SpawnTimedBomb(Vector3Int tilePos, BombBase bombBase);
    public void BeamTo(Vector3Int tilePos);
    /// <summary>
    /// Get, set and reset all work on one modifier value kept by the implementer.
    /// </summary>
    public int GetDamageModifier();
    public void SetDamageModifier(int modifier);
    public void ResetDamageModifier();
    public bool CollectItem(ToolBase item);
    public bool AlreadyOwnsItem(ToolBase item);
    public int FreeEquipSlots();
    public void AddKey(KeyEnums doorKey);
    public void FillAllDrinks();
    public RectTransform GetStatsTransform();
    public void SetAnimtorLookDir(Vector3 dir);
    public void AddBrainCells(int cellsToAdd);
    public bool CanAddBrainCells();
}
