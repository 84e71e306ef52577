// Host: the enemy info parts, standing in for their place in the enemy prefabs, the player prefab and the level's HUD.
// On each enemy kind: the detailed info (ShowAllEnemyInfos: its attack fields and move fields on the tiles around
// it, hidden until it is selected or revealed), its avatar (EnemyIcon) and its stats view. On the player: the
// enemy stats labels (ShowEnemyStatsManager, ShowEnemyStatsVisualManager, a ShowEnemyStatsLabel for each of the
// nearest four enemies: avatar, hearts, countdown, highlight; a click selects), shown while the show-stats input is
// held (ToggleIngameStats), and the reveal cone of the aim stick (RevealEnemySettings). On the HUD: the description
// that hovering an enemy shows (UIEnemyDescription: name, portrait, damage and its attack and move patterns).
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static class EnemyInfo
    {
        const int Labels = 4, Hearts = 4, Cells = 4;

        /// <summary>The info parts on an enemy kind whose AI settings are set.</summary>
        public static GameObject AddTo(GameObject kind)
        {
            AiSettingsContainer ai = kind.GetComponent<AiSettingsContainer>();
            kind.AddComponent<ShowAllEnemyInfos>().Set("infoObjects", new[]
            {
                Fields(kind.transform, "AttackInfo", "AttackField", ai.AttackPattern),
                Fields(kind.transform, "MoveInfo", "MoveField", ai.MoveDirections),
            });
            kind.AddComponent<EnemyIcon>().Set("avatarIcon", Sprite.Create(kind.name + "Icon"));
            kind.AddComponent<EnemyStatsView>().Set("damageHandlerEnemy", kind.GetComponent<DamageHandlerEnemy>());
            return kind;
        }

        static GameObject Fields(Transform enemy, string name, string sprite, System.Collections.Generic.IEnumerable<Vector3Int> offsets)
        {
            GameObject group = Make(name, enemy);
            foreach (Vector3Int offset in offsets)
                Make(sprite, group.transform, offset).AddComponent<SpriteRenderer>().sprite = Sprite.Create(sprite);
            group.SetActive(false);
            return group;
        }

        /// <summary>The stats labels and the reveal cone on the player prefab.</summary>
        public static void AddToPlayer(GameObject player, Transform ui)
        {
            Canvas canvas = MakeCanvas("EnemyStatsLabels");
            canvas.transform.SetParent(ui, false);
            var labels = new ShowEnemyStatsLabel[Labels];
            for (int i = 0; i < Labels; i++)
            {
                Button button = MakeButton("EnemyLabel" + (i + 1), canvas.transform, "");
                Transform label = button.transform;
                Image highlight = MakeUi("Highlight", label).AddComponent<Image>();
                highlight.sprite = Sprite.Create("LabelHighlight");
                labels[i] = label.gameObject.AddComponent<ShowEnemyStatsLabel>()
                    .Set("avatarIcon", MakeUi("Avatar", label).AddComponent<Image>())
                    .Set("healthHearts", Images(label, "Heart", Hearts))
                    .Set("emptyHeartBar", Sprite.Create("EmptyHeart")).Set("fullHeartBar", Sprite.Create("FullHeart"))
                    .Set("countdownBarElements", Images(label, "Countdown", Cells))
                    .Set("emptyCountdownbar", Sprite.Create("EmptyCountdown")).Set("fullCountdownbar", Sprite.Create("FullCountdown"))
                    .Set("highLight", highlight)
                    .Set("timerIconAnimation", MakeUi("TimerIcon", label).AddComponent<Animator>());
                button.onClick.AddPersistentListener(labels[i], nameof(ShowEnemyStatsLabel.WasClicked));
            }
            canvas.gameObject.SetActive(false);
            Make("ToggleEnemyStats", ui).AddComponent<ToggleIngameStats>().Set("toggleGRP", canvas.gameObject);

            GameObject manager = Make("EnemyStatsManager", ui);
            manager.AddComponent<ShowEnemyStatsManager>()
                .Set("player", player.transform)
                .Set("scrollInput", Action("ScrollSelection"))
                .Set("scrollUpButton", Action("ScrollUp"))
                .Set("scrollDownButton", Action("ScrollDown"))
                .Set("showEnemyStatsVisualManager", manager.AddComponent<ShowEnemyStatsVisualManager>()
                    .Set("statsLabels", labels).Set("canvas", canvas));

            player.AddComponent<RevealEnemySettings>()
                .Set("aimAction", Action("Aim"))
                .Set("cancelAimAction", Action("CancelAim"))
                .Set("line", Cone(player.transform));
        }

        /// <summary>The cone's outline, off until the first aim.</summary>
        static LineRenderer Cone(Transform player)
        {
            LineRenderer line = Make("RevealCone", player).AddComponent<LineRenderer>();
            line.enabled = false;
            return line;
        }

        static InputActionReference Action(string name) => InputActionReference.Create(InputSystem.actions.FindAction(name));

        static Image[] Images(Transform parent, string name, int count)
        {
            var images = new Image[count];
            for (int i = 0; i < count; i++) images[i] = MakeUi(name, parent).AddComponent<Image>();
            return images;
        }

        /// <summary>The description on the level's HUD, hidden until the pointer is over an enemy. The pattern cells' sprites are
        /// named as look draws them: "x" a field of the pattern, "o" one of the pattern's grid outside it, "." the rest.</summary>
        public static void BuildHud(Transform hud)
        {
            GameObject cell = MakeUi("PatternCell", Engine.PrefabRoot);
            cell.AddComponent<Image>();
            GameObject panel = MakeUi("EnemyDescription", hud);
            panel.SetActive(false);
            MakeUi("EnemyDescriptionUi", hud).AddComponent<UIEnemyDescription>()
                .Set("imagePrefab", cell)
                .Set("neutral", Sprite.Create("o")).Set("attack", Sprite.Create("x")).Set("emptyField", Sprite.Create("."))
                .Set("mugShot", MakeUi("MugShot", panel.transform).AddComponent<Image>())
                .Set("attackParent", (RectTransform)MakeUi("AttackGrid", panel.transform).transform)
                .Set("walkParent", (RectTransform)MakeUi("WalkGrid", panel.transform).transform)
                .Set("nameLabel", MakeText("EnemyName", panel.transform))
                .Set("stats", MakeText("EnemyStats", panel.transform))
                .Set("descriptionVisGRP", panel);
        }
    }
}
