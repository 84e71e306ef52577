// Host: the Arena level's content (LevelScene.Content["Arena"]): a walled room with the enemy kinds of Enemies.cs on
// it from the start (a grunt near the start, a second grunt patrolling far off beside a hole in the floor, a
// shooter behind cover, a nest by the exit), cover blocks that stop sight lines, stairs and the exit.
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static class Arena
    {
        public const string Scene = "Arena";
        public static readonly Vector3Int Start = V(1, 1, 1);
        public static readonly Vector3Int GruntAt = V(4, 1, 1);
        public static readonly Vector3Int PatrolAt = V(8, 1, 4);
        /// <summary>A tile without floor, on the patrolling grunt's path.</summary>
        public static readonly Vector3Int Hole = V(6, 1, 4);
        public static readonly Vector3Int ShooterAt = V(8, 1, 2);
        public static readonly Vector3Int NestAt = V(9, 1, 5);
        public static readonly Vector3Int Exit = V(10, 1, 3);

        static Vector3Int V(int x, int y, int z) => new Vector3Int(x, y, z);

        public static void Build()
        {
            Transform level = Room(10, 5, Hole);
            foreach (Vector3Int cover in new[] { V(3, 1, 2), V(3, 1, 3), V(6, 1, 2) })
                LevelScene.Entity("Cover", cover, true, level).gameObject.AddComponent<BoxCollider>();
            LevelScene.Entity("Stairs", V(10, 1, 1), false, level).gameObject.AddComponent<Stairs>();
            LevelScene.Entity("Block", V(10, 1, 0), true, level);

            Enemies.Place(Enemies.Grunt, GruntAt, level);
            // this one walks its path to the left, over the hole
            Enemies.Place(Enemies.Grunt, PatrolAt, level).GetComponent<AiSettingsContainer>()
                .Set("walkPath", new[] { Vector3Int.left, Vector3Int.left });
            Enemies.Place(Enemies.Shooter, ShooterAt, level);
            Enemies.Place(Enemies.Nest, NestAt, level);
            LevelScene.MakeExit(level, Exit);
        }

        /// <summary>
        /// A floor from (0, 0) to (toX, toZ) with the gaps left out, walls around it and the player's start.
        /// </summary>
        public static Transform Room(int toX, int toZ, params Vector3Int[] gaps)
        {
            Transform level = Make("Level").transform;
            LevelScene.Floor(level, 0, toX, 0, toZ, gaps);
            LevelScene.Walls(level, 0, toX, 0, toZ);
            Make("PlayerStartPos", level).AddComponent<PlayerStartPos>().transform.position = Start;
            return level;
        }
    }
}
