/*
 * Behavior Designer action tasks for enemies on a tile grid. The tasks pass data to each other
 * through shared variables. Some tasks build or narrow an array of candidate tiles. Scoring tasks
 * then pick one tile from that array into a shared output. Movement tasks register the move with
 * MapManager and animate the transform, and effect tasks play visuals at tile positions. The
 * filter tasks overwrite their input array in place, so a tree must run them before any task that
 * reads the narrowed list. Most tasks cache their sibling components the first time OnStart runs
 * and reuse them on later runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3;
using JalveNor.Lorvatix.Map;
using UnityEngine;
using UnityEngine.Pool;
using UnityEngine.Rendering;
using UnityEngine.Serialization;
using Action = BehaviorDesigner.Runtime.Tasks.Action;
using Object = UnityEngine.Object;

/// <summary>
/// Moves a separate damage entity, circleBash, one step around this entity's tile on each update,
/// using circlePath as offsets from the owner's current tile.
/// </summary>
public class CircleArroundDamage : Action {
    [SerializeField]SharedVector3IntArray circlePath;
    [SerializeField] MapEntity circleBash;
    public SharedVector3Int currentBashPos;
    
    /// <summary>
    /// This index is not reset in OnStart, so each new run of the task continues the loop where the
    /// last run stopped.
    /// </summary>
    int circlePathID = 0;
    MapEntity myEntity;

    public override void OnStart() {
        if(myEntity == null)
            myEntity = GetComponent<MapEntity>();
        
    }

    public override TaskStatus OnUpdate() {
        // The offset is applied to the owner's current tile. If the owner moved since the last
        // step, the circle is centred on its new tile.
        Vector3Int newSpawnPos = myEntity.GetTilePos() + circlePath.Value[circlePathID];
        circleBash.transform.position = newSpawnPos;
        // The tile is published so that other tasks, such as CreateHole or FXSprite, can act on
        // where the damage entity now stands.
        currentBashPos.Value = newSpawnPos;
        MapManager.instance.MoveEntity(circleBash, newSpawnPos);
        // Wraps around the path: with 4 offsets the index goes 0, 1, 2, 3, 0, and so on. Each
        // update does one step and returns Success.
        circlePathID++;
        if (circlePathID >= circlePath.Value.Length)
            circlePathID = 0;
        return TaskStatus.Success;
    }
}

public class CreateHole : Action {
    public SharedVector3Int spawnPos;

    public override void OnStart() {
    }

    public override TaskStatus OnUpdate() {
        // Hands the shared tile to the Hole singleton in a single update. The task always
        // succeeds.
        Hole.instance.PlaceHole(spawnPos.Value);
        return TaskStatus.Success;
    }
}

public class DirToPlayerFromTilebase : Action
{
    public SharedVector3Int tilePos;
    public SharedVector3Int directionToPlayer;

    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {
        // The raw direction from MapManager is reduced by VectorHelper.GetCardinalDirection before
        // it is stored, so DrivenRotate or DrivenFlyinDir can read it as a grid step.
        directionToPlayer.Value = VectorHelper.GetCardinalDirection(MapManager.instance.DirectionToPlayer(tilePos.Value));
        return TaskStatus.Success;
    }
}

/// <summary>
/// Moves the entity one grid step along dir. The map is updated at the start, and the visual
/// transform then catches up over the following frames.
/// </summary>
public class DrivenFlyinDir : Action
{
        public SharedVector3Int dir;

        private Vector3Int aimPos;
        private float progress = 0;
        /// <summary>
        /// Decided once in OnStart. When false, every OnUpdate fails, so the tree can react to a
        /// blocked tile.
        /// </summary>
        private bool canMove = false;
        public override void OnStart()
        {
                MapEntity myEntity = GetComponent<MapEntity>();
                if(myEntity == null)
                        Debug.Log("WARNING NO ENTITY COMPONENT ATTACHED");
                
                // GetTilePos is called even after the warning above, so the task needs a MapEntity
                // on the same object.
                Vector3Int currentPos = myEntity.GetTilePos();
                
                aimPos = currentPos + dir.Value;

                // The target must be walkable and must not be blocked for enemies. Otherwise the
                // map entry is left unchanged.
                canMove = MapManager.instance.IsWalkable(aimPos) && !MapManager.instance.BlockedForEnemies(aimPos);
                
                if(canMove)
                        MapManager.instance.MoveEntity(myEntity, aimPos);

                progress = 0;
        }

        public override TaskStatus OnUpdate()
        {
                if (canMove == false)
                        return TaskStatus.Failure;
                
                // The factor grows with progress while the start point is the current position.
                // Each frame therefore closes a growing share of the remaining gap, and progress
                // reaches 1 after about one second of frame time.
                transform.position = Vector3.Lerp(transform.position, aimPos, progress);
                progress += Time.deltaTime;
                if (progress >= 1)
                {
                        // Snaps to the exact world position of the tile, so the end point does not
                        // depend on frame timing.
                        transform.position = MapManager.instance.TileToWorldPos(aimPos);
                        return TaskStatus.Success;
                }

                return TaskStatus.Running;
        }
}

public class DrivenRotate : Action
{
        public SharedVector3Int dir;
        public override void OnStart()
        {
        }

        public override TaskStatus OnUpdate()
        {
                // LookAt needs a world point, so the direction is added to the current position,
                // which turns the object to face along dir.
                transform.LookAt(transform.position + dir.Value);
                return TaskStatus.Success;
        }
}

/// <summary>
/// Scores the owner's current tile and every tile in input by how well the attack pattern would
/// land from there. The best tile goes to output, and every candidate with its score goes to
/// GizmoDrawer.
/// </summary>
public class EvaluateBestAttackPos : Action
{
    public SharedVector3IntArray input;
    public SharedVector3Int output;
    public LayerMask layerMask;
    private AiSettingsContainer aiSettingsContainer;
    private MapEntity myEntity;

    public override void OnStart()
    {
        if (aiSettingsContainer == null)
            aiSettingsContainer = GetComponent<AiSettingsContainer>();

        if (myEntity == null)
            myEntity = GetComponent<MapEntity>();
        
        
        //check current pos
        Vector3Int best = myEntity.GetTilePos();
        float bestVal = EvaluatePositions(best);
        List<Field> fields = new List<Field>();
        
        foreach (var v3 in input.Value)
        {
                float val = EvaluatePositions(v3);
                fields.Add(new Field(v3, val));
                if (val > bestVal)
                {
                        bestVal = val;
                        best = v3;
                }
                
        }
        
        // Only the candidates from input are handed to GizmoDrawer, not the current tile. A
        // GizmoDrawer component must be on the object.
        GetComponent<GizmoDrawer>().fields = fields;

        output.Value = best;
    }

    /// <summary>
    /// All work happens in OnStart, so each update just reports Success.
    /// </summary>
    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }

    /// <summary>
    /// Adds 10 for each pattern tile that holds the player with a clear line, and 1 for each other
    /// tile with a clear line that is grounded and not solid, or that is the owner's own tile.
    /// Example: three offsets, one on the player and two on open ground, give 10+1+1 = 12. Standing
    /// 2 units from the player then adds 20, for 32.
    /// </summary>
    private float EvaluatePositions(Vector3Int posToCheck)
    {
        float val = 0;
        bool containsPlayer = false;
        foreach (Vector3Int offset in aiSettingsContainer.AttackPattern)
        {
                Vector3Int attackPos = posToCheck + offset;
                bool hit = ContainsPlayer(attackPos);
                bool walkable = MapManager.instance.IsGrounded(attackPos);
                bool isSolid = MapManager.instance.IsSolid(attackPos);
                bool isAi = attackPos == myEntity.GetTilePos();

                bool freeSight = FreeSightTo(posToCheck, attackPos, layerMask);
                        
                if (hit && freeSight)
                {
                        val += 10f;
                        containsPlayer = true;
                }
                
                else if ((walkable && !isSolid ||isAi) && freeSight)
                {
                        val += 1f;
                }
        }

        // The distance bonus applies only when the player is inside the pattern. Among positions
        // that can hit, this favours the ones farther from the player.
        if (containsPlayer)
        {
                val += DistanceToPlayer(posToCheck) * 10;
        }
        
        return val;
    }

    private float DistanceToPlayer(Vector3Int pos)
    {
            return Vector3.Distance(MapManager.instance.GetCurrentPlayerPos(), pos);
    }
    private bool ContainsPlayer(Vector3Int pos)
    {
            return MapManager.instance.GetPlayer().GetTilePos() == pos;
    }

    private bool FreeSightTo(Vector3Int startPos, Vector3Int aimPos, LayerMask _layerMask)
    {
            // The integer tiles are turned into Vector3 for the physics query. A hit on the AI's
            // own transform does not count as blocking, so its own collider cannot hide its
            // targets.
            if (Physics.Linecast(startPos, aimPos, out var hitInfo,_layerMask))
            {
                    if(hitInfo.transform != transform)
                            return false;
            }
            
            return true;
    }
}

/// <summary>
/// Checks whether the entity still stands on ground. If it does not, the DrivenBehaviour is marked
/// dead and the task returns Success. Otherwise it returns Failure, so a tree can branch on
/// falling.
/// </summary>
public class Fall : Action
{
        private MapEntity myEntity;
        private DrivenBehaviour drivenBehaviour;

        public override void OnStart()
        {
                if(drivenBehaviour == null)
                        drivenBehaviour = GetComponent<DrivenBehaviour>();
                
                if (myEntity == null) 
                        myEntity = GetComponent<MapEntity>();
                
                
        }

        public override TaskStatus OnUpdate()
        {
                if (!MapManager.instance.IsGrounded(myEntity.GetTilePos()))
                {
                        drivenBehaviour.SetDead();
                        return TaskStatus.Success;
                }

                return TaskStatus.Failure;
        }
}

/// <summary>
/// Picks the candidate with the largest straight-line distance from the player's tile. The first
/// element seeds the maximum, so the array needs at least one entry.
/// </summary>
public class FilterFarestAwayFromPlayer : Action
{
    public SharedVector3IntArray positionsInput;
    public SharedVector3Int output;
    
    public override TaskStatus OnUpdate()
    {
        Vector3Int max = positionsInput.Value[0];
        float maxDist = Vector3.Distance(MapManager.instance.GetPlayer().GetTilePos(), max);
        
        foreach (Vector3Int v3 in positionsInput.Value)
        {
            float distToPlayer = Vector3.Distance(MapManager.instance.GetPlayer().GetTilePos(), v3);
            // A strict comparison means that on ties the earliest position in the array wins.
            if (distToPlayer > maxDist)
            {
                max = v3;
                maxDist = distToPlayer;
            }
        }
        
        output.Value = max;
        return TaskStatus.Success;
    }
}

public class FilterGoodToReachFarFromPlayer : Action
{
        public SharedVector3IntArray positionsInput;
        public SharedVector3Int output;

        public override void OnStart()
        {
        }

        /// <summary>
        /// Starts from the first candidate and keeps the one with the highest score. A later
        /// candidate wins only with a strictly higher score.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
                output.Value = positionsInput.Value[0];
                float bestVal = EvaluatePosition(output.Value);
                foreach (Vector3Int aimPos in positionsInput.Value)
                {
                        float val = EvaluatePosition(aimPos);
                        if (val > bestVal)
                        {
                                output.Value = aimPos;
                                bestVal = val;
                        }
                }

                return TaskStatus.Success;
        }

        /// <summary>
        /// The score is the distance from the tile to the player minus the distance from this
        /// object to the tile. Example: a tile 5 units from the player and 2 from the AI scores 3,
        /// so tiles that are near the AI and far from the player rank highest.
        /// </summary>
        private float EvaluatePosition(Vector3Int targetPos)
        {
                float myDistToTarget = Vector3.Distance(targetPos, transform.position);
                return Vector3.Distance(targetPos,MapManager.instance.GetCurrentPlayerPos())  - myDistToTarget;
        }
}

public class FilterGrounded : Action
{
    public SharedVector3IntArray positionsToFilter;

    /// <summary>
    /// Replaces the shared array with only its grounded tiles. It returns Failure when none remain,
    /// so later tasks never get an empty choice without the tree knowing.
    /// </summary>
    public override TaskStatus OnUpdate()
    {
        int groundCount = 0;
        // The first pass counts matches so the result array can be made at its exact size. The
        // second pass fills it, and both passes must use the same test.
        foreach (Vector3Int v3 in positionsToFilter.Value)
        {
            if (MapManager.instance.IsGrounded(v3))
                groundCount ++;
        }

        Vector3Int[] groundPos = new Vector3Int[groundCount];
        int curIndex = 0;
        
        foreach (Vector3Int v3 in positionsToFilter.Value)
        {
            if (MapManager.instance.IsGrounded(v3))
                groundPos[curIndex++] = v3;
        }

        positionsToFilter.Value = groundPos;

        if (groundPos.Length != 0)
            return TaskStatus.Success;
        return TaskStatus.Failure;
    }
}

public class FilterLineOfSight : Action
{
        /// <summary>
        /// The array is read and then replaced in place, so after this task it holds only the
        /// visible tiles.
        /// </summary>
        public SharedVector3IntArray positionsToFilter;
        public LayerMask layerMask;
        private MapEntity myEntity;

        public override TaskStatus OnUpdate()
        {
            if(myEntity == null)
                myEntity = GetComponent<MapEntity>();

            if (myEntity == null)
            {
                    Debug.LogError("Attach a MapEntity component to "+transform.name);
            }
            
            //return early
            if (positionsToFilter.Value == null || positionsToFilter.Value.Length == 0)
                return TaskStatus.Failure;
            
            List<Vector3Int> visiblePositions = new List<Vector3Int>();
            foreach (var targetPos in positionsToFilter.Value)
            {
                // Each line is drawn from the owner's tile to the target tile.
                if (FreeSightTo(myEntity.GetTilePos(), targetPos, layerMask))
                {
                        visiblePositions.Add(targetPos);
                }
            }

            positionsToFilter.Value = visiblePositions.ToArray();
            if(visiblePositions.Count > 0)
                return TaskStatus.Success;
            return TaskStatus.Failure;
        }

        private bool FreeSightTo(Vector3Int startPos, Vector3Int aimPos, LayerMask _layerMask)
        {
                // Unlike EvaluateBestAttackPos.FreeSightTo, any hit on the layer mask blocks the
                // view here, including a hit on the owner's own collider.
                if (!Physics.Linecast(startPos, aimPos, out var hitInfo,_layerMask))
                {
                        return true;
                }
                
                return false;
        }
}

public class FilterWalkable : Action
{
    public SharedVector3IntArray positionsToFilter;
    
    public override void OnStart()
    {
    }

    /// <summary>
    /// Keeps only tiles that are both walkable and grounded. It uses the same count-then-fill
    /// two-pass method as FilterGrounded and fails when nothing is left.
    /// </summary>
    public override TaskStatus OnUpdate()
    {
        int walkCount = 0; 
        
        foreach (Vector3Int v3 in positionsToFilter.Value)
        {
            if (MapManager.instance.IsWalkable(v3) && MapManager.instance.IsGrounded(v3))
                walkCount ++;
        }

        Vector3Int[] walkableFiltered = new Vector3Int[walkCount];
        int curIndex = 0;
        
        foreach (Vector3Int v3 in positionsToFilter.Value)
        {
            if (MapManager.instance.IsWalkable(v3) && MapManager.instance.IsGrounded(v3))
                walkableFiltered[curIndex++] = v3;
        }

        positionsToFilter.Value = walkableFiltered;

        if (walkableFiltered.Length != 0)
            return TaskStatus.Success;
        return TaskStatus.Failure;
    }
}

public class FxOnPositions : Action
{
    public SharedVector3IntArray spawnFields;
    /// <summary>
    /// The default effect is used unless a different one is set on the task in the editor.
    /// </summary>
    [SerializeField] SpriteFXTriggers fxToPlay = SpriteFXTriggers.longEarthExplode;
    
    public override TaskStatus OnUpdate()
    {
        // Plays one effect on every tile in the array, with no filtering, and succeeds in one
        // update.
        foreach (var t in spawnFields.Value)
        {
            FxManager.instance.PlaySpriteFX(t,fxToPlay);
        }

        return TaskStatus.Success;
    }
}

public class FXShoot : Action {

    public override void OnStart() {
        // The puff plays once when the task starts, at the object's world position. The update
        // then succeeds at once.
        FxManager.instance.PlayPuff(transform.position);
    }

    public override TaskStatus OnUpdate() {
        return TaskStatus.Success;
    }
}

public class FXSprite : Action {

    public SpriteFXTriggers fx;
    public SharedVector3Int pos;
    
    public override void OnStart()
    {
        // The tile coordinates are cast straight to a world position before the effect is played.
        FxManager.instance.PlaySpriteFX((Vector3) pos.Value, fx);
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}

/// <summary>
/// Draws a beam from the owner's tile to endPos out of a start piece, a pooled row of middle
/// pieces, an end piece and a hit marker, then hides all of them after waitDuration.
/// </summary>
public class FXStream : Action {
    [Header("Prefabs")] [SerializeField] private float offsetToStart = .8f;
    [SerializeField] private float offsetToEnd = .5f;
    [SerializeField] private float waitDuration = .3f;

    // Instances
    private GameObject startInstance;
    private GameObject endInstance;
    private GameObject hitInstance;
    private MapEntity myEntity;
    private AiSettingsContainer aiSettingsContainer;

    // Persistent instances for start and middle prefabs
    private GameObject startBgInstance;
    /// <summary>
    /// Middle pieces are reused between casts. The pool keeps at most 50 released pieces, and any
    /// released beyond that are destroyed by actionOnDestroy.
    /// </summary>
    private ObjectPool<GameObject> middlePool;
    private List<GameObject> activeMiddleInstances;

    public SharedVector3Int endPos;
    private float startTime;

    // Called when the task is first executed
    public override void OnStart() {
        if (aiSettingsContainer == null)
            aiSettingsContainer = GetComponent<AiSettingsContainer>();

        // The pool and each single instance are created only once per task instance. Later runs
        // reposition the same objects instead of creating new ones, and all of them depend on
        // aiSettingsContainer.laserSetup.
        if (middlePool == null) {
            middlePool = new ObjectPool<GameObject>(
                createFunc: () => Object.Instantiate(aiSettingsContainer.laserSetup.middlePrefab),
                actionOnGet: (obj) => obj.SetActive(true),
                actionOnRelease: (obj) => obj.SetActive(false),
                actionOnDestroy: (obj) => Object.Destroy(obj),
                collectionCheck: false,
                defaultCapacity: 10,
                maxSize: 50
            );
        }

        if (hitInstance == null) {
            hitInstance = Object.Instantiate(aiSettingsContainer.laserSetup.hitPrefab);
        }

        if (activeMiddleInstances == null)
            activeMiddleInstances = new List<GameObject>();

        if (startBgInstance == null) {
            startBgInstance = Object.Instantiate(aiSettingsContainer.laserSetup.startBgPrefab);
        }

        if (startInstance == null) {
            startInstance = Object.Instantiate(aiSettingsContainer.laserSetup.startPrefab);
        }

        if (endInstance == null) {
            endInstance = Object.Instantiate(aiSettingsContainer.laserSetup.endPrefab);
        }

        startTime = Time.time;

        // Ensure MapEntity is initialized
        if (myEntity == null) {
            myEntity = GetComponent<MapEntity>();
        }

        CreateStream((Vector3) myEntity.GetTilePos(), (Vector3) endPos.Value);

        // Start the coroutine to stop the stream after the specified time
        StartCoroutine(StopStreamAfterTime());
    }

    // Coroutine to stop the stream after the specified time
    IEnumerator StopStreamAfterTime() {
        yield return new WaitForSeconds(waitDuration);
        SetStreamEnabled(false);
    }
    
    // Method to enable or disable the stream
    void SetStreamEnabled(bool input) {
        if (startBgInstance)
            startBgInstance.SetActive(input);
        if (startInstance)
            startInstance.SetActive(input);
        if (endInstance)
            endInstance.SetActive(input);
        if (hitInstance)
            hitInstance.SetActive(input);
        if (activeMiddleInstances != null) {
            foreach (var instance in activeMiddleInstances) {
                if (instance != null) {
                    instance.SetActive(input);
                }
                else {
                    Debug.LogWarning("Active middle instance is null!");
                }
            }
        }
    }

    // Method to create the stream
    public void CreateStream(Vector3 startPos, Vector3 endPos) {
        // The hit marker and start background sit on the exact end and start points, before those
        // points are moved inward below.
        hitInstance.transform.position = endPos;
        hitInstance.transform.rotation = Quaternion.Euler(90, 0, 0);
        hitInstance.SetActive(true);

        // Start BG
        startBgInstance.transform.position = startPos;
        startBgInstance.transform.rotation = Quaternion.Euler(90, 0, 0);
        startBgInstance.SetActive(true);

        Vector3 direction = (endPos - startPos).normalized;
        // The beam body is pulled in from both ends. Example: from (0,0,0) to (5,0,0) the
        // direction is (1,0,0), the body runs from 0.8 to 4.5, and its length is 3.7.
        startPos += direction * offsetToStart;
        endPos -= direction * offsetToEnd;

        // Calculate total distance
        float totalDistance = Vector3.Distance(startPos, endPos);

        // Calculate number of middle pieces needed
        int middleCount = Mathf.CeilToInt(totalDistance);

        // Release previously active middle instances
        if (activeMiddleInstances == null)
            activeMiddleInstances = new List<GameObject>();

        // Pieces from the previous cast go back to the pool before new ones are taken, so repeated
        // casts do not pile up objects.
        foreach (var instance in activeMiddleInstances) {
            if (instance != null)
                middlePool.Release(instance);
        }

        activeMiddleInstances.Clear();

        // Start prefab position and rotation
        startInstance.transform.position = startPos; // Start from the adjusted start position
        startInstance.transform.rotation = Quaternion.LookRotation(direction) * Quaternion.Euler(90, -90, 0);
        startInstance.SetActive(true);

        // Middle pieces instantiation and placement
        Vector3 currentPos = startPos; // Current position starts at the adjusted start position
        // With a length of 3.7, four pieces are placed at x = 0.8, 1.8, 2.8 and 3.8. Each piece is
        // one unit wide, except the last, which is 3.7 - 3 = 0.7 wide so the beam ends where the
        // end piece sits.
        for (int i = 0; i < middleCount; i++) {
            GameObject middleInstance = middlePool.Get();
            activeMiddleInstances.Add(middleInstance);

            middleInstance.transform.position = currentPos;
            // The extra Euler rotation turns the sprite so that it lies along the beam direction.
            // The start and end pieces use the same rotation.
            middleInstance.transform.rotation = Quaternion.LookRotation(direction) * Quaternion.Euler(90, -90, 0);

            SpriteRenderer spriteRenderer = middleInstance.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null) {
                // Adjust size for the last piece to fit the remaining distance exactly
                if (i == middleCount - 1) {
                    float remainingDistance = totalDistance - i;
                    spriteRenderer.size = new Vector2(remainingDistance, spriteRenderer.size.y);
                }
                else {
                    spriteRenderer.size = new Vector2(1, spriteRenderer.size.y);
                }
            }

            currentPos += direction; // Move to the next position
        }

        // End prefab position and rotation
        endInstance.transform.position = endPos; // End at the adjusted end position
        endInstance.transform.rotation = Quaternion.LookRotation(direction) * Quaternion.Euler(90, -90, 0);
        endInstance.SetActive(true);
    }
}


/// <summary>
/// Picks a move along the configured directions, within WalkSteps, that lets the attack pattern
/// cover tileToCover while staying away from the player.
/// </summary>
public class GenericChessCoverTile : Action
{
    private MapEntity mapEntity;
    public SharedVector3Int walkAim;
    public SharedVector3Int tileToCover;
    private AiSettingsContainer aiSettingsContainer;

    public Vector3Int FindBestMove()
    {
        Vector3Int bestMove = mapEntity.GetTilePos(); // Start with the current position
        float bestValue = EvaluatePosition(mapEntity.GetTilePos()); // Evaluate the current position
        // The farthest step count to try along each direction.
        var range = aiSettingsContainer.WalkSteps;

        foreach (var direction in aiSettingsContainer.MoveDirections)
        {
            for (int i = 1; i <= range; i++) // Check positions up to 'steps' away in the direction
            {
                Vector3Int nextPosition = mapEntity.GetTilePos() + direction * i;

                // The scan along a direction stops at the first tile that an enemy cannot walk on,
                // so moves never pass through a blocked tile.
                if (!MapManager.instance.IsWalkableForWalkingEnemy(nextPosition)) break;
            
                float positionValue = EvaluatePosition(nextPosition);
                // A strict comparison keeps the current tile when nothing scores higher, and
                // OnUpdate then reports Failure.
                if (positionValue > bestValue)
                {
                    bestValue = positionValue;
                    bestMove = nextPosition;
                }
            }
        }

        return bestMove;
    }
    
    /// <summary>
    /// Adds 10 for each pattern tile on tileToCover and 1 for each other pattern tile inside the
    /// player's surrounding area, then adds five times the distance to the player. Example: one hit
    /// on the cover tile and two tiles near the player, at a distance of 3, give 10+1+1+15 = 27.
    /// </summary>
    float EvaluatePosition(Vector3Int position)
    {
        float score = 0;
        // Evaluate how good this position is based on your criteria (distance to target, cover, etc.)
        foreach (var tile in aiSettingsContainer.AttackPattern)
        {
            var checkPos = position + tile;
            if (IsGoodAttackPosition(checkPos))
                score += 10;
            
            else if (CanAttackNeighbour(checkPos))
                score += 1;
            
        }

        score += DistToPlayer(position)*5;
        
        return score;
    }

    float DistToPlayer(Vector3 position)
    {
        return Vector3.Distance(position, MapManager.instance.GetCurrentPlayerPos());
    }

    bool IsGoodAttackPosition(Vector3Int attackPos)
    {
        // Logic to determine if the position is good for attack
        // For example, check if the position is close to the player's target depending on the settings
        if (attackPos == tileToCover.Value)
            return true;
        return false;
    }

    bool CanAttackNeighbour(Vector3Int attackPos)
    {
        // GetArea is asked for the area around the player's current position with a size of one in
        // each axis, and the attack tile is compared against each tile it returns.
        var playerNeighbour = MapManager.instance.GetArea(MapManager.instance.GetCurrentPlayerPos(), Vector3Int.one);
        foreach (var neighbour in playerNeighbour)
        {
            if (neighbour == attackPos)
                return true;
        }
        
        return false;
    }
    
    public override void OnStart()
    {
        if (aiSettingsContainer == null)
            aiSettingsContainer = GetComponent<AiSettingsContainer>();

        if (mapEntity == null)
            mapEntity = GetComponent<MapEntity>();
    }

    /// <summary>
    /// Writes the chosen tile into walkAim. It returns Success only when that tile differs from the
    /// current one, so a following move task runs only if there is somewhere to go.
    /// </summary>
    public override TaskStatus OnUpdate()
    {
            walkAim.Value = FindBestMove();
        if (walkAim.Value != mapEntity.GetTilePos())
            return TaskStatus.Success;
        
        return TaskStatus.Failure;
    }
}
