// Host: the enemy kinds, standing in for their prefab files. Each kind is one GameObject with its map entity,
// AI settings (patterns, walk path, wait time, bullet, damage, health), health bar and damage handler, driven
// behaviour with its movement asset, and a behaviour tree built here from the game's own AI tasks, as
// the tree asset would hold it, with the parts its tasks talk to (marks, foreshadows, cooldown bar, spawners).
// Every AI task class sits in one of the four trees. Areas place the kinds with Place; the level's
// enemy packs (Packs) name them too. The prefabs are built once and kept under Engine.PrefabRoot until the engine
// is reset.
using System.Linq;
using Array2DEditor;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static class Enemies
    {
        static GameObject grunt, shooter, nest, crawler;
        static BulletBase bullet;
        static BombBase bomb;

        /// <summary>A melee walker: chases the player, marks the tiles its pattern covers, then strikes them.</summary>
        public static GameObject Grunt => grunt ? grunt : grunt = EnemyInfo.AddTo(BuildGrunt());
        /// <summary>A hopping shooter: keeps its distance; on its countdown it aims (foreshadow, aimer) and then
        /// shoots, throws a boulder or lays a bomb, one after the other.</summary>
        public static GameObject Shooter => shooter ? shooter : shooter = EnemyInfo.AddTo(BuildShooter());
        /// <summary>A nest that stays put: a thorn circles it; on its countdown it spawns crawlers from its pool,
        /// erupts the ground around the player, fires a laser or breaks a hole; a crawler hatches when it dies.</summary>
        public static GameObject Nest => nest ? nest : nest = EnemyInfo.AddTo(BuildNest());
        /// <summary>The nest's minion: wanders, closes in, spits now and then and bursts next to the player.</summary>
        public static GameObject Crawler => crawler ? crawler : crawler = EnemyInfo.AddTo(BuildCrawler());

        static readonly Vector3Int Away = new Vector3Int(-100, 1, -100);
        static readonly Vector3Int[] Cross = { Vector3Int.left, Vector3Int.right, Vector3Int.forward, Vector3Int.back };
        static readonly Array2DBool Plus = Array2DBool.FromRows(".x.", "x.x", ".x.");
        static readonly Array2DBool Ring = Array2DBool.FromRows("xxx", "x.x", "xxx");
        const int Walls = 1; // the Default layer: cover blocks and bodies stop sight lines

        /// <summary>An enemy of the kind on the tile, as a scene holds a prefab instance.</summary>
        public static DrivenBehaviour Place(GameObject kind, Vector3Int tile, Transform parent = null)
        {
            GameObject enemy = Object.Instantiate(kind, tile, Quaternion.identity);
            if (parent != null) enemy.transform.SetParent(parent);
            return enemy.GetComponent<DrivenBehaviour>();
        }

        /// <summary>The enemy packs of the levels (EnemyDataBase): what combat rooms and backup troops draw from.</summary>
        public static EnemyDataBase Packs()
        {
            return ScriptableObject.CreateInstance<EnemyDataBase>().Set("packs", new[]
            {
                new EPack { name = "Walkers", enemies = new[] { Chance(Grunt, 60), Chance(Crawler, 40) } },
                new EPack { name = "Mixed", enemies = new[] { Chance(Grunt, 40), Chance(Shooter, 30), Chance(Crawler, 30) } },
            });
        }

        static EnemyDescription Chance(GameObject kind, int probability) =>
            new EnemyDescription { enemy = kind.GetComponent<DrivenBehaviour>(), probability = probability };

        /// <summary>
        /// How the pool's bullets hit (index 1, the enemies' bullets), every HitEffect kind in its place: they hurt the
        /// player, and an enemy they run into, bursting around it; they break on solid blocks.
        /// </summary>
        public static BulletHitBehaviour BulletHits()
        {
            ParticleSystem sparks = LevelScene.Prefab("SparksFX").AddComponent<ParticleSystem>();
            var remove = ScriptableObject.CreateInstance<HitFX_RemoveBullet>();
            var damage = ScriptableObject.CreateInstance<HitFX_RemoveBulletDamage>();
            var poff = ScriptableObject.CreateInstance<HitFX_PlaySpriteFX>();
            return ScriptableObject.CreateInstance<BulletHitBehaviour>()
                .Set("enemyHitPlayer", new HitEffect[] { damage, poff, remove })
                .Set("enemyHitEnemy", new HitEffect[] { damage, ScriptableObject.CreateInstance<HitFX_PatternSpriteFX>().Set("pattern", Ring),
                    ScriptableObject.CreateInstance<HitFX_AreaExplode>().Set("pattern", Ring), remove })
                .Set("playerHitEnemy", new HitEffect[] { damage, poff, remove })
                .Set("bulletHitSolid", new HitEffect[] { ScriptableObject.CreateInstance<HitFX_PlayParticle>().Set("particlePrefab", sparks), remove })
                .Set("hitGeneral", new HitEffect[] { damage, remove });
        }

        static BulletBase Bullet => bullet ? bullet : bullet = Named(ScriptableObject.CreateInstance<BulletBase>()
            .Set("bulletStats", new BulletStats { speed = 1, damage = 1, lifeTime = 10, bulletHitBehaviourID = 1, explodeFX = SpriteFXTriggers.QuickPoff }), "Spit");

        static BombBase Bomb => bomb ? bomb : bomb = Named(ScriptableObject.CreateInstance<BombBase>()
            .Set("stepsUntilExplosion", 2).Set("explosionPattern", Array2DBool.FromRows("xxx", "xxx", "xxx")), "SporeBomb");

        static T Named<T>(T asset, string name) where T : Object { asset.name = name; return asset; }

        // ---- the kinds ----

        static GameObject BuildGrunt()
        {
            GameObject go = Body("Grunt", ScriptableObject.CreateInstance<MoveLinear>(), true, 3, out BehaviorTree tree);
            go.GetComponent<AiSettingsContainer>()
                .Set("attackPattern", Ring).Set("moveDirections", Plus).Set("lookDirections", Plus)
                .Set("walkPath", new[] { Vector3Int.right, Vector3Int.right }).Set("lookDir", Vector3Int.left)
                .Set("damage", 1).Set("healthWhenToChangeState", 2).Set("attackBlockingMask", (LayerMask)Walls);
            go.AddComponent<HealthBarHover>().Set("healthBar", go.GetComponentInChildren<HealthBar>(true));
            go.AddComponent<CombatArea>().Set("markPrefab", Mark("Threat")).Set("aiSettings", go.GetComponent<AiSettingsContainer>())
                .Set("myEntity", go.GetComponent<MapEntity>()).Set("driven", go.GetComponent<DrivenBehaviour>());
            go.AddComponent<ResetBehaviourOnDie>().Set("tree", tree);
            Marks(go);
            Vars(tree, ("attackState", (SharedATTACKSTATES)ATTACKSTATES.IDLE), ("pathID", (SharedInt)0), ("sprite", Shared(SpriteOf(go))));

            tree.SetRootTask(Seq(
                New<GetSelfTilePos>("myTilePos", V("myPos")),
                New<GetPlayerTilePos>("playerTilepos", V("playerPos")),
                New<DirToPlayerFromTilebase>("tilePos", V("myPos"), "directionToPlayer", V("dirToPlayer")),
                New<TriggerAnimatorMovedir>("animatedObject", new SharedGameObject { Name = "sprite" }, "moveDirection", V("dirToPlayer")),
                Sel(
                    // the step after marking: strike whatever the pattern covers now, then rest a step
                    Seq(State<IsAttackState>("curAttackState", "equalTo", ATTACKSTATES.ATTACK), State<SetAttackState>("curAttackState", "stateToSet", ATTACKSTATES.COOLDOWN),
                        New<HideAllMarks>(), Foreshadow(ForeShadowTypes.IDLE),
                        Try(New<AttackPattern>("attackDir", F("attackDir"), "attackField", V("hitTile")), New<FXSprite>("fx", SpriteFXTriggers.FireBurst, "pos", V("hitTile")),
                            New<CameraShake>(), New<RotateTowardsVector3>("dir", F("attackDir"))),
                        Try(New<AttackEnemyInPattern>())),
                    Seq(State<IsAttackState>("curAttackState", "equalTo", ATTACKSTATES.COOLDOWN), State<SetAttackState>("curAttackState", "stateToSet", ATTACKSTATES.IDLE), New<BounceTween>()),
                    // far from the player: walk the path back and forth (it does not look for ground)
                    Seq(New<IsdistanceToPlayerbiggerThan>("distance", 6f), Foreshadow(ForeShadowTypes.IDLE),
                        New<GetPathMovement>("nextAimDir", V("nextDir"), "curPathID", I("pathID")),
                        New<IsWalkableInDir>("walkDir", V("nextDir"), "mustbeGrounded", false),
                        New<SetAimInDirForDriven>("dir", V("nextDir")), New<SetLookDirForDrivenClamped>("dir", V("nextDir"))),
                    // the pattern covers the player: mark its tile and the pattern, strike on the next step
                    Seq(New<PatternContainsPlayer>("result", V("markPos")), New<IsOnSameY>(),
                        Sel(Not(New<MustSeePlayerToAttack>()), New<CanSeePlayerRaycast>("layerMask", (LayerMask)Walls)),
                        New<JalveNor.Behaviours.MarkFields>("fieldToMark", V("markPos")), New<AttackPatternFX>("spriteFX", SpriteFXTriggers.Mark),
                        Foreshadow(ForeShadowTypes.ATTACK), New<TurnTowardsPlayer>(), State<SetAttackState>("curAttackState", "stateToSet", ATTACKSTATES.ATTACK)),
                    // hurt: cover the player's tile from as far off as it can
                    Seq(New<HealthIsLess>(), New<GenericChessCoverTile>("walkAim", V("walkAim"), "tileToCover", V("playerPos")), New<ChenericChessToCoverTile>(),
                        New<IsWalkable>("tilePos", V("walkAim")), New<SetAimPosForDriven>("aimPos", V("walkAim"))),
                    // chase: one tile towards a tile from which the pattern reaches the player
                    Seq(Foreshadow(ForeShadowTypes.CHASE),
                        Sel(Seq(New<GetBestPosForPatternAttack>("movePos", V("movePos"), "moveDir", V("moveDir")), New<AiMoveDirContainsDir>("dirToCheck", V("moveDir"))),
                            Seq(Not(New<CanReachInOneRound>("targetPos", V("playerPos"), "path", A("path"))),
                                New<AStarGetPath>("startPos", V("myPos"), "targetPos", V("playerPos"), "path", A("path"), "firstStep", V("movePos"), "pathWithoutTarget", true),
                                New<GetDirToTilePos>("aimTilePos", V("movePos"), "aimDir", V("moveDir"))),
                            Seq(New<GenericChessMovement>("walkAim", V("movePos")), New<GetDirToTilePos>("aimTilePos", V("movePos"), "aimDir", V("moveDir")))),
                        New<IsWalkable>("tilePos", V("movePos")), New<SetAimPosForDriven>("aimPos", V("movePos")), New<SetLookDirForDrivenClamped>("dir", V("moveDir"))))));
            return go;
        }

        static GameObject BuildShooter()
        {
            GameObject go = Body("Shooter", ScriptableObject.CreateInstance<MoveJump>(), false, 2, out BehaviorTree tree);
            go.GetComponent<AiSettingsContainer>()
                .Set("attackPattern", Array2DBool.FromRows("...x...", "...x...", "...x...", "xxx.xxx", "...x...", "...x...", "...x..."))
                .Set("moveDirections", Plus).Set("lookDirections", Plus).Set("lookDir", Vector3Int.left).Set("bullet", Bullet)
                .Set("damage", 1).Set("maxWaitTime", 2).Set("bulletAmmount", 4);
            Cooldown(go, tree);
            go.AddComponent<BulletForeshadowContainer>().Set("markPrefab", Mark("Foreshadow")).Set("damageHandler", go.GetComponent<DamageHandlerEnemy>());
            go.AddComponent<Aimer>().Set("aimPrefab", Mark("Aim")).Set("damageHandlerEnemy", go.GetComponent<DamageHandlerEnemy>());
            go.AddComponent<GizmoDrawer>();
            GameObject bow = Make("Bow", go.transform);
            Vars(tree, ("round", (SharedInt)0), ("maxRound", (SharedInt)3), ("fireAt", (SharedInt)2), ("crossDirs", (SharedVector3IntArray)Cross),
                ("bullet", (SharedBulletBase)Bullet), ("bomb", (SharedBombBase)Bomb), ("bow", new SharedTransform { Value = bow.transform }));

            tree.SetRootTask(Seq(
                New<GetSelfTilePos>("myTilePos", V("myPos")),
                New<GetPlayerTilePos>("playerTilepos", V("playerPos")),
                New<ManageCountdownReset>("countDown", I("countdown")),
                New<GetDirToPlayer>("dirToPlayer", V("shootDir")),
                New<RotateTowardsDir>("dir", V("shootDir"), "objToRotate", new SharedTransform { Name = "bow" }),
                Sel(
                    // its tree, not the driven behaviour, lets it fall
                    Seq(New<WillFall>(), New<Fall>()),
                    // a player bullet comes: fly aside
                    Seq(New<GetAvoidDir>("avoidDir", V("avoidDir")), New<IsWalkableInDir>("walkDir", V("avoidDir")), New<DrivenFlyinDir>("dir", V("avoidDir"))),
                    Seq(New<IsOutOfRangeTilePos>("tilePos", V("playerPos"), "distance", 9f), Foreshadow(ForeShadowTypes.IDLE), New<HideBulletForeshadow>(),
                        New<GetLookDirection>("lookDir", V("lookDir")), New<LookInDir>("dir", V("lookDir"))),
                    // cornered: a blow, then away to a free tile
                    Seq(New<IsNearPlayer>(), New<HideBulletForeshadow>(), Try(New<AttackFieldInDir>("attackDir", V("shootDir"))),
                        New<GetRandFreePosAroundTile>("basePos", V("myPos"), "rndPos", V("beamPos"), "radiusAroundTile", new Vector3Int(3, 0, 3)),
                        New<BeamTo>("beamPos", V("beamPos")), New<PlaySound>()),
                    // the step after the "!": the attack of this round where it aimed
                    Seq(CountdownAt("fireAt"), New<BulletOnField>(), New<HideBulletForeshadow>(), Foreshadow(ForeShadowTypes.ATTACK),
                        Sel(Seq(OnRound(0), Sel(Seq(New<CanSeePlayerInDir>("lookDir", V("fireDir")), New<ShootInDir>("shootDir", V("fireDir"))), New<ShootInDirClamped>("shootDir", V("fireDir"))), New<FXShoot>()),
                            Seq(OnRound(1), New<ThrowBoulder>("targetPos", V("aimTile"))),
                            Seq(OnRound(2), New<ShootMultipleBullets>("shootDirections", A("crossDirs")), New<CameraShake>()),
                            Seq(OnRound(3), New<PlaceBomb>("placePos", V("aimTile"), "bombBase", new SharedBombBase { Name = "bomb" }))),
                        New<ManageRounds>("round", I("round"), "maxRound", I("maxRound"))),
                    // the "!" step: show where this round's attack goes
                    Seq(CountdownAt(null), Foreshadow(ForeShadowTypes.CHASE),
                        Sel(Seq(OnRound(0), New<SetVector3Int>("vectorToOverride", V("fireDir"), "newValue", V("shootDir")),
                                New<SetBulletForeshadow>("show", true, "direction", V("fireDir"))),
                            Seq(OnRound(1), New<SetAimInsideRange>("nextAimTilePos", V("aimTile"), "rangeSize", new Vector3Int(1, 0, 1)), New<SetAimer>("aimerPos", V("aimTile"))),
                            Seq(OnRound(2), New<SetMultipleBulletForeshadow>("show", true, "directions", A("crossDirs"))),
                            Seq(OnRound(3), New<SetVector3Int>("vectorToOverride", V("aimTile"), "newValue", V("playerPos")), New<SetAimer>("aimerPos", V("aimTile"))))),
                    // the player too close: back off to a reachable tile far from it (hurt: the farthest)
                    Seq(New<IsTileToPlayerDistInRange>("tilePos", V("myPos"), "range", 2.5f), New<SetReachableFields>("reachablePositions", A("reach")),
                        New<FilterWalkable>("positionsToFilter", A("reach")),
                        Sel(Seq(New<HealthIsLess>(), New<FilterFarestAwayFromPlayer>("positionsInput", A("reach"), "output", V("goal"))),
                            New<FilterGoodToReachFarFromPlayer>("positionsInput", A("reach"), "output", V("goal"))),
                        New<SetAimPosForDriven>("aimPos", V("goal"))),
                    // else a tile that sees the player from afar; on such a tile turn to it; else the best tile for its pattern
                    Seq(New<GetGoodShootPos>("result", V("goal")), Not(New<IsOnTilePos>("aimTilePos", V("goal"))), New<IsWalkable>("tilePos", V("goal")),
                        New<SetAimPosForDriven>("aimPos", V("goal")), New<GetDirToPlayerNotClamped>("dirToPlayer", F("aimDir")),
                        New<SpreadAimDir>("aimDir", F("aimDir"), "maxSpread", 0.2f), New<SetLookDirForDrivenB>("dir", F("aimDir"))),
                    Seq(New<GetLookDir>("currLookDir", V("lookDir")), Not(New<IsLookDirEqual>("compareValue", V("shootDir"))), New<LookAtPlayer>()),
                    Seq(New<SetReachableFields>("reachablePositions", A("reach")), New<FilterLineOfSight>("positionsToFilter", A("reach"), "layerMask", (LayerMask)Walls),
                        New<EvaluateBestAttackPos>("input", A("reach"), "output", V("goal"), "layerMask", (LayerMask)Walls), Not(New<IsOnTilePos>("aimTilePos", V("goal"))),
                        New<IsWalkable>("tilePos", V("goal")), New<SetAimPosForDriven>("aimPos", V("goal"))))));
            return go;
        }

        static GameObject BuildNest()
        {
            GameObject go = Body("Nest", ScriptableObject.CreateInstance<MoveJump>(), true, 3, out BehaviorTree tree);
            AiSettingsContainer ai = go.GetComponent<AiSettingsContainer>()
                .Set("attackPattern", Ring).Set("spawnPattern", Plus).Set("moveDirections", Plus).Set("lookDir", Vector3Int.left)
                .Set("damage", 1).Set("maxWaitTime", 3).Set("bullet", Bullet);
            ai.laserSetup = new BulletHell.LaserSetup
            {
                startPrefab = Mark("LaserStart"), startBgPrefab = Mark("LaserGlow"), middlePrefab = Mark("Laser"), endPrefab = Mark("LaserEnd"), hitPrefab = Mark("LaserHit"),
            };
            Cooldown(go, tree);
            DamageHandlerEnemy damage = go.GetComponent<DamageHandlerEnemy>();
            go.AddComponent<BulletForeshadowContainer>().Set("markPrefab", Mark("Foreshadow")).Set("damageHandler", damage);
            Marks(go);
            go.AddComponent<AISpawnablePool>().Set("poolSize", 3).Set("drivenPrefab", Crawler.GetComponent<DrivenBehaviour>());
            go.AddComponent<OnDieEnemieSpawner>().Set("damageHandler", damage).Set("mapEntity", go.GetComponent<MapEntity>()).Set("enemyToSpawn", Crawler.GetComponent<DrivenBehaviour>());
            go.AddComponent<OnDieSpawner>().Set("damageHandler", damage).Set("mapEntity", go.GetComponent<MapEntity>()).Set("spawnable", Husk());
            // the thorn circles the nest (which therefore never turns): a child on the map that hurts whoever it lands on
            GameObject thorn = Make("Thorn", SpriteOf(go).transform);
            thorn.transform.localPosition = Vector3Int.left;
            thorn.AddComponent<SpriteRenderer>().sprite = Sprite.Create("Thorn");
            MapEntity thornEntity = thorn.AddComponent<MapEntity>().Set("isSolid", false);
            Vector3Int[] around = { new Vector3Int(-1, 0, 0), new Vector3Int(-1, 0, 1), new Vector3Int(0, 0, 1), new Vector3Int(1, 0, 1),
                new Vector3Int(1, 0, 0), new Vector3Int(1, 0, -1), new Vector3Int(0, 0, -1), new Vector3Int(-1, 0, -1) };
            ParticleSystem brood = LevelScene.Prefab("BroodFX").AddComponent<ParticleSystem>();
            Vars(tree, ("round", (SharedInt)0), ("maxRound", (SharedInt)3), ("fireAt", (SharedInt)3), ("laserDirs", (SharedVector3IntArray)new[] { Vector3Int.left }));

            tree.SetRootTask(Seq(
                New<GetSelfTilePos>("myTilePos", V("myPos")),
                New<GetPlayerTilePos>("playerTilepos", V("playerPos")),
                New<ManageCountdownReset>("countDown", I("countdown")),
                New<CircleArroundDamage>("circlePath", (SharedVector3IntArray)around, "circleBash", thornEntity, "currentBashPos", V("thornPos")),
                Try(New<AttackField>("fieldToAttack", V("thornPos"))),
                New<GetLookDirection>("lookDir", V("lookDir")),
                Sel(
                    // the step after the "!": spawn, erupt, fire or break the ground
                    Seq(CountdownAt("fireAt"), New<HideBulletForeshadow>(), New<HideAllMarks>(), Foreshadow(ForeShadowTypes.ATTACK),
                        Sel(Seq(OnRound(0), New<GetSpawnPositionsArroundPoint>("center", V("myPos"), "targetPatternPositions", A("spawnTiles")),
                                New<FilterWalkable>("positionsToFilter", A("spawnTiles")), New<FxOnPositions>("spawnFields", A("spawnTiles"), "fxToPlay", SpriteFXTriggers.Teleport),
                                New<PatternSpawn>("spriteFX", SpriteFXTriggers.Teleport, "particleFX", brood),
                                Try(New<GetRndFreePosAroundPlayer>("rndPosAroundPlayer", V("dropTile"), "radiusAroundPlayer", new Vector3Int(3, 0, 3)),
                                    New<IsFree>("tilePos", V("dropTile")), New<SpawnObject>("tilePos", V("dropTile")))),
                            Seq(OnRound(1), New<AttackFields>("fieldsToAttack", A("eruptTiles")),
                                New<AttackFreePatternFX>("spriteFX", SpriteFXTriggers.FireBurst, "patterns", A("eruptTiles"))),
                            Seq(OnRound(2), New<FXStream>("endPos", V("beamEnd")), New<AttackAllFieldsInDir>("damage", 1, "attackDirections", A("laserDirs")), New<CameraShake>()),
                            Seq(OnRound(3), New<CreateHole>("spawnPos", V("holeTile")), New<PatternFXArroundTile>("centerPos", V("holeTile"), "spriteFX", SpriteFXTriggers.longEarthExplode))),
                        New<ManageRounds>("round", I("round"), "maxRound", I("maxRound"))),
                    // the "!" step: show what comes
                    Seq(CountdownAt(null), Foreshadow(ForeShadowTypes.CHASE),
                        Sel(Seq(OnRound(0), New<SpawnParticleFX>("particleSystemPrefab", brood, "spawnPos", V("myPos"))),
                            Seq(OnRound(1), New<GetPatternAttackPos>("positionForAttack", A("eruptTiles")), New<FilterGrounded>("positionsToFilter", A("eruptTiles")),
                                New<BulletForeshadowArea>("positions", A("eruptTiles"))),
                            Seq(OnRound(2), Sel(New<GetNextSolidInDirection>("lookDir", V("lookDir"), "nextSolidPos", V("beamEnd")),
                                    New<GetPosInDir>("lookDir", V("lookDir"), "result", V("beamEnd"), "distance", 9)),
                                New<SetMultipleBulletForeshadow>("show", true, "directions", A("laserDirs"))),
                            Seq(OnRound(3), New<GetRndFreePosAroundPlayer>("rndPosAroundPlayer", V("holeTile"), "radiusAroundPlayer", new Vector3Int(2, 0, 2)),
                                New<JalveNor.Behaviours.MarkFields>("fieldToMark", V("holeTile"))))),
                    // the player next to it: lash out all around
                    Seq(New<IsDistanceBetwTilesInRange>("tilePosA", V("myPos"), "tilePosB", V("playerPos"), "distance", 1.5f), New<AttackRegion>()),
                    Seq(New<IsOverPlayer>(), New<SetDead>()))));
            return go;
        }

        static GameObject BuildCrawler()
        {
            GameObject go = Body("Crawler", ScriptableObject.CreateInstance<MoveJump>(), true, 1, out BehaviorTree tree);
            go.GetComponent<DrivenBehaviour>().isActive = false; // a minion: it shows once it is spawned
            go.GetComponent<AiSettingsContainer>()
                .Set("attackPattern", Plus).Set("spawnPattern", Ring).Set("moveDirections", Plus).Set("lookDirections", Plus)
                .Set("walkPath", new[] { Vector3Int.forward, Vector3Int.right, Vector3Int.back, Vector3Int.left }).Set("lookDir", Vector3Int.back)
                .Set("damage", 1).Set("maxWaitTime", 3).Set("bullet", Bullet);
            go.AddComponent<ChangeAttackEnumOnReset>().Set("tree", tree).Set("drivenBehaviour", go.GetComponent<DrivenBehaviour>());
            GameObject shadow = Make("Shadow", go.transform);
            go.AddComponent<DrivenBehaviourShadown>().Set("shadow", shadow.transform);
            GameObject eye = Make("Eye", SpriteOf(go).transform);
            eye.AddComponent<SpriteRenderer>().sprite = Sprite.Create("Eye");
            Vars(tree, ("attackState", (SharedATTACKSTATES)ATTACKSTATES.IDLE), ("round", (SharedInt)0), ("maxRound", (SharedInt)4),
                ("wayPoints", (SharedVector3IntArray)Cross), ("bullet", (SharedBulletBase)Bullet),
                ("sprite", Shared(SpriteOf(go))), ("eye", Shared(eye)));
            SharedVector3Int[] looks = Cross.Select(d => (SharedVector3Int)d).ToArray();

            tree.SetRootTask(Seq(
                New<GetSelfTilePos>("myTilePos", V("myPos")),
                New<GetPlayerTilePos>("playerTilepos", V("playerPos")),
                New<SetRndWalkDirAtStart>("walkDir", V("walkDir")),
                New<SetRndCountdownOnStart>("countdownToSet", I("countdown")),
                New<RandomizeIntBasedOnArrayLengthOnStart>("intValue", I("wayPoint"), "sharedVector3IntArray", A("wayPoints")),
                New<GetValueFromVector3IntArray>("intArray", A("wayPoints"), "indexOfValue", I("wayPoint"), "output", V("wayDir")),
                New<GetRelativeForwardDir>("relativeForward", F("forward")),
                New<ManageCountdownReset>("countDown", I("countdown")),
                New<SetStateBasedOnCounter>("state", new SharedATTACKSTATES { Name = "attackState" }, "connectedCounter", I("countdown"),
                    "valueToChangeState", (SharedInt)0, "stateToSet", ATTACKSTATES.ATTACK),
                Sel(Seq(New<LooksToPlayer>("lookDir", looks, "result", V("seenDir")), New<SetSpriteVisible>("spriteGameObject", new SharedGameObject { Name = "eye" }, "setActive", true)),
                    New<SetSpriteVisible>("spriteGameObject", new SharedGameObject { Name = "eye" }, "setActive", false)),
                Try(New<IsOnStair>(), New<ShowText>()),
                Sel(
                    // the player right ahead: a bite
                    Seq(New<GetPosOffsetFromEntity>("output", V("ahead"), "offset", Vector3Int.back), New<IsEqualVector3Int>("v01", V("ahead"), "v02", V("playerPos")),
                        New<AttackFieldInDir>("attackDir", (SharedVector3Int)Vector3Int.back)),
                    // next to the player: burst on the tiles around, and gone
                    Seq(New<IsNearPlayer>(), New<GetSpawnPositionsArroundPoint>("center", V("myPos"), "targetPatternPositions", A("burst")),
                        New<AttackFreePattern>("attackFields", A("burst")), New<PatternFXArroundTile>("centerPos", V("myPos"), "spriteFX", SpriteFXTriggers.PoffUnder), New<SetDead>()),
                    // its countdown came round: spit once it sees the player along a line, one kind of spit a round
                    Seq(State<IsAttackState>("curAttackState", "equalTo", ATTACKSTATES.ATTACK), New<CanSeePlayer>("result", V("seenDir")),
                        New<CanSeePlayerInDir>("lookDir", V("seenDir")), State<SetAttackState>("curAttackState", "stateToSet", ATTACKSTATES.IDLE),
                        New<SetLookDirForDrivenClamped>("dir", V("seenDir")),
                        Sel(Seq(OnRound(0), New<ShootAtPlayer>("bulletBase", new SharedBulletBase { Name = "bullet" })),
                            Seq(OnRound(1), New<SetAimPos>("aimPos", F("aimPos")), New<ShootAt>("aimPos", F("aimPos"), "bulletBase", new SharedBulletBase { Name = "bullet" })),
                            Seq(OnRound(2), New<ShootAtTilePos>("aimTilePos", V("playerPos"), "bulletBase", new SharedBulletBase { Name = "bullet" })),
                            Seq(OnRound(3), New<ShootAtPlayerStraight>()),
                            Seq(OnRound(4), New<ShootPlayerBullet>("shootDir", V("seenDir")))),
                        New<ManageRounds>("round", I("round"), "maxRound", I("maxRound"))),
                    // near: the move its search finds best
                    Seq(New<IsNearTilePos>("tilePos", V("playerPos"), "distance", 3.5f), New<MinMaxAi>("bestMove", V("goal"), "searchDepth", 2),
                        New<IsWalkable>("tilePos", V("goal")), New<SetAimPosForDriven>("aimPos", V("goal"))),
                    // steer towards the player in sight, else towards its tile
                    Seq(Sel(Seq(New<CanSeePlayerRaycast>("layerMask", (LayerMask)Walls), New<GetSteeringDirToPlayer>("bestDir", V("steerDir"), "obstacleMask", (LayerMask)Walls)),
                            Seq(New<OffsetVector3int>("inputValue", V("playerPos"), "offset", Vector3Int.down, "output", V("below")),
                                New<GetSteeringToTilePos>("targetTile", V("below"), "bestDir", V("steerDir"), "obstacleMask", (LayerMask)Walls))),
                        New<IsWalkableInDir>("walkDir", V("steerDir")), New<SetAimInDirForDriven>("dir", V("steerDir")),
                        New<TriggerAnimatorMovedir>("animatedObject", new SharedGameObject { Name = "sprite" }, "moveDirection", V("steerDir"))),
                    // else wander: a hop (a rook's move), the waypoints, on along its way, a random way
                    Seq(New<SetRandomDir>("dir", V("hopDir")), New<IsWalkableInDir>("walkDir", V("hopDir")), New<GetPosInDir>("lookDir", V("hopDir"), "result", V("goal"), "distance", 2),
                        New<ChessTurmMovement>("aimPos", V("goal"), "walkAim", V("hop"), "posDirections", A("wayPoints")), Not(New<IsOnTilePos>("aimTilePos", V("hop"))),
                        New<MoveEntity>("aimTilePos", V("hop"))),
                    Seq(New<GetWaypointDir>("wayPointDir", A("wayPoints"), "nextDir", V("wayDir")), New<IsGroundedInDir>("walkDir", V("wayDir")),
                        New<IsWalkableInDir>("walkDir", V("wayDir")), New<SetAimInDirForDriven>("dir", V("wayDir")), New<DrivenRotate>("dir", V("wayDir"))),
                    Seq(New<GetPathFromAi>("nextAimDir", V("pathDir"), "curPathID", I("pathID")), New<IsOppositeVector3Int>("v01", V("pathDir"), "v02", V("walkDir")),
                        New<invertVector3Int>("vectorToInvert", V("walkDir")), New<MoveForthAndBackInDir>()),
                    new RepeatWalksteps { Children = { Seq(New<GetRndFreePosFromPattern>("result", V("goal")), New<GetPossibleWalkDirection>("walkDir", V("walkDir")),
                        New<SetAimInDirForDriven>("dir", V("walkDir"))) } })));
            return go;
        }

        // ---- the parts the kinds share ----

        /// <summary>
        /// The parts every kind has: map entity and collider, a sprite child (with animator and the foreshadow), a
        /// health bar, AI settings, damage handler, the driven behaviour with its movement, and its tree, which the
        /// driven behaviour starts each step; a push and an effect store with its icon.
        /// </summary>
        static GameObject Body(string name, MovementBase movement, bool canFall, int health, out BehaviorTree tree)
        {
            GameObject go = LevelScene.Prefab(name);
            go.transform.position = Away; // a pooled copy stands on no tile until it is placed
            go.tag = "Enemy";
            MapEntity entity = go.AddComponent<MapEntity>();
            go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
            GameObject visuals = Make(name + "Sprite", go.transform);
            SpriteRenderer body = visuals.AddComponent<SpriteRenderer>();
            body.sprite = Sprite.Create(name);
            visuals.AddComponent<Animator>();
            EnemyForeShadow foreshadow = go.AddComponent<EnemyForeShadow>();
            foreshadow.foreShadowSprite = Make("Intent", visuals.transform).AddComponent<SpriteRenderer>();
            foreshadow.idle = Sprite.Create("Idle");
            foreshadow.chase = Sprite.Create("Chase");
            foreshadow.attack = Sprite.Create("Attack");

            GameObject bar = Make("HealthBar", go.transform);
            HealthBar healthBar = bar.AddComponent<HealthBar>().Set("visGRP", bar);
            healthBar.hearts = Enumerable.Range(0, health).Select(i => Make("Heart", bar.transform).AddComponent<SpriteRenderer>()).ToArray();

            AiSettingsContainer ai = go.AddComponent<AiSettingsContainer>()
                .Set("aiName", name).Set("uniqueID", name).Set("initHealth", health).Set("walkSteps", 1)
                .Set("vorstellerImage", Sprite.Create(name));
            DamageHandlerEnemy damage = go.AddComponent<DamageHandlerEnemy>().Set("bar", healthBar);
            go.AddComponent<DistributeAiSettings>().Set("aiSettingsContainer", ai);
            go.AddComponent<EntityID>();
            tree = go.AddComponent<BehaviorTree>();
            tree.StartWhenEnabled = false;
            go.AddComponent<BehaviourTreeChecker>().Set("behaviorTree", tree);
            DrivenBehaviour driven = go.AddComponent<DrivenBehaviour>()
                .Set("behaviour", tree)
                .Set("visableObj", new[] { visuals, bar })
                .Set("movement", movement)
                .Set("canFall", canFall)
                .Set("myEntity", entity);
            // its step (a hop or a slide, as it moves) and death sounds, and its sprite sorted where it walks
            go.AddComponent<StepSoundEnemyObserver>().Set("drivenBehaviour", driven)
                .Set("stepSound", movement is MoveJump ? AudioEnums.EnemyHopp : AudioEnums.EnemySlideMove);
            go.AddComponent<CustomEntitySounds>();
            visuals.AddComponent<SortSpriteDynamic>().spriteR = body;
            go.AddComponent<OnDiedDissappear>().Set("characterSprite", body).Set("damageHandlerEnemy", damage);
            // the drinks' pushes and temporary effects reach it, as they reach DrinkLab's walkers; the effect's icon
            // hides with its sprite
            go.AddComponent<Pushable>().Set("myEntity", entity);
            SpriteRenderer icon = Make("EffectIcon", visuals.transform).AddComponent<SpriteRenderer>();
            icon.enabled = false;
            go.AddComponent<EffectStore>().Set("effectIcon", icon);
            CombatHud.EnemyParts(go, body, damage);
            return go;
        }

        /// <summary>The countdown the tree counts down (tree variable "countdown"), its bar, and the "!" at zero.</summary>
        static void Cooldown(GameObject go, BehaviorTree tree)
        {
            int max = go.GetComponent<AiSettingsContainer>().MaxWaitTime;
            GameObject barGo = Make("CountdownBar", go.transform);
            CountdownBar bar = barGo.AddComponent<CountdownBar>()
                .Set("visGRP", barGo).Set("emptySprite", Sprite.Create("Empty")).Set("fullSprite", Sprite.Create("Full"))
                .Set("fullWarning", barGo.AddComponent<Animator>())
                .Set("barElements", Enumerable.Range(0, max + 1).Select(i => Make("Cell", barGo.transform).AddComponent<SpriteRenderer>()).ToArray());
            Vars(tree, ("countdown", (SharedInt)0));
            DrivenBehaviour driven = go.GetComponent<DrivenBehaviour>();   // the bar hides with the enemy (a fight's pack before it)
            driven.Set("visableObj", ((GameObject[])driven.Get("visableObj")).Append(barGo).ToArray());
            CooldownTimer timer = go.AddComponent<CooldownTimer>().Set("bar", bar);
            go.AddComponent<CooldownRndmOnAwake>().Set("behaviorTree", tree).Set("aiSettings", go.GetComponent<AiSettingsContainer>()).Set("cooldownTimer", timer);
            go.AddComponent<CoolDownAnticipateFeedback>().Set("cooldownTimer", timer);
        }

        /// <summary>The marks its tree places on tiles (MarkFields) and hides (HideAllMarks, its death).</summary>
        static void Marks(GameObject go) =>
            go.AddComponent<AttackMarkManager>().Set("markPrefab", Mark("Mark")).Set("damageHandler", go.GetComponent<DamageHandlerEnemy>());

        /// <summary>What stays of a nest: a prop on the map whose animation plays while the world steps.</summary>
        static GameObject Husk()
        {
            GameObject husk = LevelScene.Prefab("Husk");
            husk.transform.position = Away;
            husk.AddComponent<MapEntity>().Set("isSolid", false);
            husk.AddComponent<SpriteRenderer>().sprite = Sprite.Create("Husk");
            husk.AddComponent<DrivenAnimation>().Set("animator", husk.AddComponent<Animator>());
            return husk;
        }

        static GameObject SpriteOf(GameObject enemy) => enemy.transform.Find(enemy.name + "Sprite").gameObject;

        /// <summary>A marker prefab: one sprite.</summary>
        static GameObject Mark(string sprite)
        {
            GameObject mark = LevelScene.Prefab(sprite);
            mark.AddComponent<SpriteRenderer>().sprite = Sprite.Create(sprite);
            return mark;
        }

        // ---- writing trees ----

        static T New<T>(params object[] fields) where T : Task, new()
        {
            T task = new T();
            for (int i = 0; i < fields.Length; i += 2) task.Set((string)fields[i], fields[i + 1]);
            return task;
        }

        static Sequence Seq(params Task[] children) => new Sequence { Children = children.ToList() };
        static Selector Sel(params Task[] children) => new Selector { Children = children.ToList() };
        static Task Not(Task child) => new Inverter { Children = { child } };
        /// <summary>Runs the tasks in order while they succeed, and succeeds whatever they gave.</summary>
        static Task Try(params Task[] children) => new ReturnSuccess { Children = { Seq(children) } };

        static SharedVector3Int V(string name) => new SharedVector3Int { Name = name };
        static SharedVector3IntArray A(string name) => new SharedVector3IntArray { Name = name };
        static SharedInt I(string name) => new SharedInt { Name = name };
        static SharedVector3 F(string name) => new SharedVector3 { Name = name };
        static SharedGameObject Shared(GameObject go) => new SharedGameObject { Value = go };

        static Task Foreshadow(ForeShadowTypes type) => New<SetForeShadow>("foreShadowType", type);
        static T State<T>(string variable, string field, ATTACKSTATES state) where T : Task, new() =>
            New<T>(variable, new SharedATTACKSTATES { Name = "attackState" }, field, state);
        static Task OnRound(int round) => New<ActivateOnRound>("round", I("round"), "activeRounds", new System.Collections.Generic.List<int> { round });
        /// <summary>The countdown stands at the tree variable `at` (at null: at zero, the "!" step).</summary>
        static Task CountdownAt(string at) =>
            New<IntNearValue>("valueA", I("countdown"), "valueB", at == null ? (SharedInt)0 : I(at), "range", (SharedInt)0);

        static void Vars(BehaviorTree tree, params (string name, SharedVariable value)[] vars)
        {
            foreach (var (name, value) in vars) tree.SetVariable(name, value);
        }
    }
}
