/*
 * Picks a walk target for a straight-line move toward aimPos along one axis, chosen at random, and
 * writes it to walkAim in OnStart; OnUpdate only succeeds. It advances tile by tile toward the
 * aim's coordinate and keeps the last tile that is both walkable and grounded.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class ChessTurmMovement : Action
{
    MapEntity mapEntity;
    public SharedVector3Int aimPos;

    public SharedVector3Int walkAim;

    public SharedVector3IntArray posDirections;

    public override void OnStart()
    {
        if (mapEntity == null)
            mapEntity = GetComponent<MapEntity>();

        // The integer Random.Range excludes 10, so 0 to 4 (half of the ten values) choose the X
        // axis, and the rest choose Z.
        if(Random.Range(0,10) < 5)
        {
            int diffX = aimPos.Value.x - mapEntity.GetTilePos().x;

            int posDirX = 0;

            if (diffX < 0)
                posDirX = -1;
            if (diffX > 0)
                posDirX = 1;

            Vector3Int walkPosX = mapEntity.GetTilePos();

            // Example: at x=2 aiming at x=5, tiles 3, 4 and 5 are tried; if 4 is blocked, walkAim
            // stops at x=3, and with no difference it stays on the entity's own tile.
            for (int i = 1; i <= Mathf.Abs(diffX); i++)
            {
                Vector3Int potentialWalkPos = mapEntity.GetTilePos() + new Vector3Int(i * posDirX, 0, 0);

                if (MapManager.instance.IsWalkable(potentialWalkPos) && MapManager.instance.IsGrounded(potentialWalkPos))
                    walkPosX = potentialWalkPos;
                else
                    break;
            }

            walkAim.Value = walkPosX;


            return;
        }


        int diffZ = aimPos.Value.z - mapEntity.GetTilePos().z;

        int posDirZ = 0;

        if (diffZ < 0)
            posDirZ = -1;
        if (diffZ > 0)
            posDirZ = 1;

        Vector3Int walkPosZ = mapEntity.GetTilePos();

        for (int i = 1; i <= Mathf.Abs(diffZ); i++)
        {
            Vector3Int potentialWalkPos = mapEntity.GetTilePos() + new Vector3Int(0, 0, i * posDirZ);

            if (MapManager.instance.IsWalkable(potentialWalkPos) && MapManager.instance.IsGrounded(potentialWalkPos))
                walkPosZ = potentialWalkPos;
            else
                break;
        }

        walkAim.Value = walkPosZ;
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
