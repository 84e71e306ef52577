// Host: the Market level's content, where the shop, the bag and the upgrades are reached. Walking right from the start
// along the middle row collects four drinks into the drink slots and a fifth (the Ring) into the bag, which unlocks the
// bag; then four coins and an XP gem. Above the row stand the trader (InteractableEnterShop with the market's
// ShopSetup), the bag stand (InteractableEnterBag) and the workbench (InteractableEnterUpgrade); below it two walkers
// of one heart each, for the kills the upgrades count. The exit is in the upper right corner.
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static class Market
    {
        public const string Scene = "Market";
        public static readonly Vector3Int PlayerStart = new Vector3Int(0, 1, 1);
        public static readonly Vector3Int BagStand = new Vector3Int(8, 1, 2);
        public static readonly Vector3Int Trader = new Vector3Int(6, 1, 2);
        public static readonly Vector3Int Workbench = new Vector3Int(10, 1, 2);
        public static readonly Vector3Int Exit = new Vector3Int(10, 1, 3);
        public static readonly Vector3Int[] Walkers = { new Vector3Int(7, 1, 0), new Vector3Int(9, 1, 0) };
        /// <summary>The middle row from the left: the drinks, the coins and the gem.</summary>
        public static readonly string[] Row =
        {
            Drinks.Zap, Drinks.Blink, Drinks.Swap, Drinks.Shove, Drinks.Ring, Drinks.Coin, Drinks.Coin, Drinks.Coin, Drinks.Coin, Drinks.Gem,
        };

        public static void Build()
        {
            Transform market = Make(Scene).transform;
            LevelScene.Floor(market, 0, 10, 0, 3);
            LevelScene.Walls(market, 0, 10, 0, 3);
            Make("PlayerStartPos", market).AddComponent<PlayerStartPos>().transform.position = PlayerStart;
            LevelScene.MakeExit(market, Exit);

            for (int i = 0; i < Row.Length; i++) Drinks.Pickup(market, Row[i], new Vector3Int(1 + i, 1, 1));
            LevelScene.Entity("BagStand", BagStand, true, market).gameObject.AddComponent<InteractableEnterBag>();
            LevelScene.Entity("Trader", Trader, true, market).gameObject.AddComponent<InteractableEnterShop>().Set("shopSetup", Wares.MarketShop);
            LevelScene.Entity("Workbench", Workbench, true, market).gameObject.AddComponent<InteractableEnterUpgrade>();
            for (int i = 0; i < Walkers.Length; i++) DrinkLab.Enemy("Walker" + (i + 1), Walkers[i], market, null, 1);
        }
    }
}
