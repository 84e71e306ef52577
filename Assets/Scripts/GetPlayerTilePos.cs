/*
 * On start, caches the player's MapEntity and stores its current tile in playerTilepos; the value
 * is refreshed only when the task starts again.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class GetPlayerTilePos : Action
{
    public BehaviorDesigner.Runtime.SharedVector3Int playerTilepos;
    MapEntity playerEntity;


    public override void OnStart()
    {
        if (playerEntity == null)
        {
            playerEntity = MapManager.instance.GetPlayer();
        }
        playerTilepos.Value = playerEntity.GetTilePos();
    }

    public override TaskStatus OnUpdate()
    {

        return TaskStatus.Success;
    }

}
