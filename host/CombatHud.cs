// Host: the fight and damage parts of every level, standing in for their place in the scene files: the combat
// observer beside the combat manager, the player's damage numbers (EffectsObserver), the reinforcement text, the
// backup-troop timer label on the HUD; on the player prefab its hearts and labels (PlayerUi) and its hurt flash; on
// each enemy kind its hit flash, damage numbers, death particles and target outline.
using JalveNor.Lorvatix.Combat;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static class CombatHud
    {
        /// <summary>Hearts the player's health bar holds; those past the player's max health are hidden.</summary>
        public const int Hearts = 6;

        static IngameFlyingText damageText;

        public static void Build(Transform hud, CombatManager combat, CombatSendNewTroops troops, FxManager fx)
        {
            combat.gameObject.AddComponent<CombatObserver>().Set("combatManager", combat);
            Make("EffectsObserver").AddComponent<EffectsObserver>()
                .Set("flyingTextPrefab", fx.flyingTextPrefab)
                .Set("puffPrefab", fx.puffFX)
                .Set("collectFeedbackPrefab", LevelScene.Prefab("CollectFeedback").AddComponent<SpriteRenderer>());
            Make("GameplayEventVisualFeedback").AddComponent<GameplayEventVisualFeedback>();
            Make("TroopTimer", hud).AddComponent<CombatSendNewTroopTimer>()
                .Set("combatTroopsObserver", troops)
                .Set("timerLabel", MakeText("TroopTimerLabel", hud));
        }

        /// <summary>The player's HUD part (hearts, money and XP) under its UI, and the flash and particles when it is hurt.</summary>
        public static void BuildPlayerParts(GameObject player, Transform ui, PlayerStats stats, SpriteRenderer sprite)
        {
            GameObject bar = Make("HealthBarUi", ui);
            var hearts = new Heart[Hearts];
            for (int i = 0; i < Hearts; i++)
            {
                GameObject heart = MakeUi("Heart" + (i + 1), bar.transform);
                hearts[i] = heart.AddComponent<Heart>()
                    .Set("bgImage", Image(heart.transform, "Heart" + (i + 1) + "Bg", "HeartBg"))
                    .Set("loadingImage", Image(heart.transform, "Heart" + (i + 1) + "Loading", "HeartLoading"))
                    .Set("fullImage", Image(heart.transform, "Heart" + (i + 1) + "Full", "HeartFull"));
            }
            GameObject full = Image(bar.transform, "HealthFull", "HealthFull").gameObject;
            full.SetActive(false);
            PlayerUi playerUi = Make("PlayerStatsUi", ui).AddComponent<PlayerUi>().Set("playerStats", stats);
            playerUi.healthBar = bar.AddComponent<HealthbarUi>().Set("Hearts", hearts).Set("healthIsFullIndicator", full);
            playerUi.l_money = MakeText("Money", ui);
            playerUi.l_XP = MakeText("XP", ui);

            player.AddComponent<DamageHandlerEffectObserver>()
                .Set("hurtParticle", Make("HurtFX", player.transform).AddComponent<ParticleSystem>())
                .Set("Renderer", sprite);
        }

        /// <summary>An enemy kind's damage parts, on its prefab: they follow its damage handler.</summary>
        public static void EnemyParts(GameObject enemy, SpriteRenderer body, DamageHandlerEnemy damage)
        {
            if (!damageText)
            {
                GameObject text = LevelScene.Prefab("DamageText");
                damageText = text.AddComponent<IngameFlyingText>();
                damageText.label = text.AddComponent<TMPro.TextMeshPro>();
            }
            enemy.AddComponent<DamageFeedback>().Set("damageHandlerEnemy", damage).Set("flyingTextPrefab", damageText);
            body.gameObject.AddComponent<DamageHitFX>().Set("spriteR", body).Set("damageHandlerEnemy", damage);
            enemy.AddComponent<DamageDiedPlayParticles>().Set("damageHandlerEnemy", damage)
                .Set("dieParticle", Make("DieFX", enemy.transform).AddComponent<ParticleSystem>());
            enemy.AddComponent<HighLight>().Set("spriteR", body);
        }

        static Image Image(Transform parent, string name, string sprite)
        {
            Image image = MakeUi(name, parent).AddComponent<Image>();
            image.sprite = Sprite.Create(sprite);
            return image;
        }
    }
}
