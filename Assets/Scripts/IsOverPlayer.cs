/*
 * Behavior-tree conditional that tests whether this entity's MapEntity stands on the same tile as
 * the player returned by MapManager. Both references are looked up lazily and cached, so either
 * entry point can run first. OnStart only logs, while OnUpdate returns Success on a full tile
 * match and Failure otherwise. Both methods log the player's tile on every call.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IsOverPlayer : Conditional
{
    MapEntity myEntity;
    MapEntity player;
    public override void OnStart()
    {
        if (myEntity == null)
        {
            myEntity = GetComponent<MapEntity>();
        }
        if (player == null)
        {
            player = MapManager.instance.GetPlayer();
        }

        Debug.Log("INSIDE START BEHAVIOUR PLAYER POS " + player.GetTilePos().ToString());

        // The three nested ifs together require x, z and y to all match, so a player one level
        // above or below on the same column does not count.
        if (player.GetTilePos().x == myEntity.GetTilePos().x)
            if (player.GetTilePos().z == myEntity.GetTilePos().z)
                if (myEntity.GetTilePos().y == player.GetTilePos().y)
                {
                    Debug.Log("HERE I AM" + player.GetTilePos().ToString());
                }
    }

    public override TaskStatus OnUpdate()
    {
        if (myEntity == null)
        {
            myEntity = GetComponent<MapEntity>();
        }
        if (player == null)
        {
            player = MapManager.instance.GetPlayer();
        }

        Debug.Log("INSIDE UPDATE BEHAVIOUR  PLAYER POS " + player.GetTilePos().ToString());

        if (player.GetTilePos().x == myEntity.GetTilePos().x)
            if (player.GetTilePos().z == myEntity.GetTilePos().z)
                if (myEntity.GetTilePos().y == player.GetTilePos().y)
                {
                    Debug.Log("HERE I AM AGAIN " + player.GetTilePos().ToString());
                    // A match is the only Success path. Any differing axis falls through to
                    // Failure.
                    return TaskStatus.Success;
                }

        return TaskStatus.Failure;
    }
}
