// Host: the `look` command, the screen as text. Read from the game's components and the stand-ins' own state:
// the shown texts, images and toggles, the sprites shown in the world, the lines and flying bullets, the selected UI
// object, the entities on the map with their health (enemies with their facing, intent and countdown, and whether
// they are inactive), what the AudioController plays or played during the last command (with the music's volume when
// it is turned down), and the active camera with its view size. Plain map blocks (a GameObject with only a
// MapEntity) are counted, not listed; what is scaled to nothing or slid off the screen is not shown.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Look
    {
        /// <summary>When the last command other than look began (unscaled time): the sounds it played are listed.</summary>
        public static float CommandStart { get; set; }

        public static IEnumerable<string> Lines()
        {
            foreach (TMP_Text text in Object.FindObjectsOfType<TMP_Text>())
                if (Shown(text) && text.text.Length > 0) yield return "text " + text.name + ": " + text.text.Replace("\n", " / ");
            foreach (Image image in Object.FindObjectsOfType<Image>())
                if (Shown(image) && image.sprite && !IsGridCell(image)) yield return "image " + image.name + ": " + image.sprite.name + (image.color.a < 1f ? " (faded)" : "")
                    + (image.color.Equals(Color.grey) ? " (grey)" : "");
            foreach (RectTransform grid in Object.FindObjectsOfType<RectTransform>())
                if (IsGrid(grid) && Shown(grid.Cast<Transform>().First().GetComponent<Image>())) yield return "grid " + grid.name + ": " + Rows(grid);
            foreach (Toggle toggle in Object.FindObjectsOfType<Toggle>())
                if (toggle.targetGraphic && Shown(toggle.targetGraphic)) yield return "toggle " + toggle.name + ": " + (toggle.isOn ? "on" : "off");
            foreach (SpriteRenderer sprite in Object.FindObjectsOfType<SpriteRenderer>())
                if (sprite.enabled && sprite.sprite && sprite.color.a > 0 && sprite.transform.lossyScale != Vector3.zero)
                    yield return "sprite " + sprite.name + ": " + sprite.sprite.name + " at " + Vector3Int.RoundToInt(sprite.transform.position)
                        + (sprite.color.Equals(Color.red) ? " red" : sprite.color.Equals(Color.white) ? "" : " " + sprite.color);
            if (EventSystem.current && EventSystem.current.currentSelectedGameObject) yield return "focus " + EventSystem.current.currentSelectedGameObject.name;
            foreach (LineRenderer line in Object.FindObjectsOfType<LineRenderer>())
                if (line.enabled && line.positionCount > 1 && line.GetPosition(0) != line.GetPosition(line.positionCount - 1))
                    yield return "line " + line.name + " from " + line.GetPosition(0) + " to " + line.GetPosition(line.positionCount - 1);
                // a closed outline (back at its start): its corners
                else if (line.enabled && line.positionCount > 2 && line.GetPosition(1) != line.GetPosition(0))
                    yield return "line " + line.name + " round " + string.Join(", ", Enumerable.Range(0, line.positionCount - 1).Select(i => line.GetPosition(i)));
            foreach (DrivenBullet bullet in Object.FindObjectsOfType<DrivenBullet>())
                if (bullet.GetIsActive()) yield return "bullet at " + Vector3Int.RoundToInt(bullet.transform.position);

            int blocks = 0;
            if (MapManager.instance)
                foreach (MapEntity entity in Object.FindObjectsOfType<MapEntity>())
                {
                    MapEntity[] onTile = MapManager.instance.GetEntities(entity.GetTilePos());
                    if (onTile == null || !onTile.Contains(entity)) continue;
                    if (entity.GetComponents<Component>().Length <= 2) { blocks++; continue; }
                    DrivenBehaviour driven = entity.GetComponent<DrivenBehaviour>();
                    if (driven && !driven.isVisible) continue; // a hidden (pooled) enemy
                    yield return "entity " + entity.name + " at " + entity.GetTilePos() + Health(entity) + (driven ? Enemy(entity, driven) : "");
                }
            if (blocks > 0) yield return "map blocks: " + blocks;

            float musicVolume = AudioController.GetCategoryVolume("Music");
            foreach (AudioController.PlayedAudio audio in AudioController.Played.Where(a => a.IsPlaying || a.Time >= CommandStart))
                yield return (audio.IsMusic ? "music " : "sound ") + audio.AudioID + (audio.IsMusic && musicVolume != 1f ? " (volume " + musicVolume + ")" : "");
            if (Camera.main) yield return "camera " + Camera.main.name + " at " + Camera.main.transform.position + " size " + Camera.main.orthographicSize;
        }

        static string Health(MapEntity entity)
        {
            PlayerStats stats = entity.GetComponent<PlayerStats>();
            if (stats) return " health " + stats.GetHealth();
            DamageHandlerEnemy enemy = entity.GetComponent<DamageHandlerEnemy>();
            if (enemy) return " health " + enemy.GetHealth();
            DamageHandler damage = entity.GetComponent<DamageHandler>();
            if (damage) return " health " + damage.GetHealth();
            DamageHandlerGeneral general = entity.GetComponent<DamageHandlerGeneral>();
            return general ? " health " + general.GetHealth() : "";
        }

        /// <summary>An enemy's facing, the intent its foreshadow shows, its countdown where the bar is shown, and whether it is inactive.</summary>
        static string Enemy(MapEntity entity, DrivenBehaviour driven)
        {
            string shown = " facing " + VectorHelper.GetOneDir3(entity.transform.forward);
            EnemyForeShadow foreshadow = entity.GetComponent<EnemyForeShadow>();
            if (foreshadow && foreshadow.foreShadowSprite.sprite) shown += " shows " + foreshadow.foreShadowSprite.sprite.name;
            CooldownTimer timer = entity.GetComponent<CooldownTimer>();
            if (timer && entity.GetComponentInChildren<CountdownBar>()) shown += " countdown " + timer.Round;
            if (!driven.GetIsActive()) shown += " inactive";
            return shown;
        }

        /// <summary>A grid of images (nine or more cells, each an image): printed as one line, row by row.</summary>
        static bool IsGrid(Transform t) => t.Cast<Transform>().Count() >= 9 && t.Cast<Transform>().All(cell => cell.GetComponent<Image>());
        static bool IsGridCell(Image image) => image.transform.parent && IsGrid(image.transform.parent);

        /// <summary>The cells from the top row down, each the first letter of its sprite's name, rows split by " / ".</summary>
        static string Rows(Transform grid) => string.Join(" / ", grid.Cast<RectTransform>()
            .GroupBy(cell => cell.anchoredPosition.y).OrderByDescending(row => row.Key)
            .Select(row => new string(row.OrderBy(cell => cell.anchoredPosition.x)
                .Select(cell => cell.GetComponent<Image>().sprite is Sprite s && s.name.Length > 0 ? s.name[0] : ' ').ToArray())));

        /// <summary>Shown as the player sees it: enabled, under enabled canvases and visible groups, not see-through.</summary>
        static bool Shown(Graphic graphic) =>
            graphic.enabled && graphic.color.a > 0 && graphic.transform.lossyScale != Vector3.zero && OnScreen(graphic.transform)
            && graphic.GetComponentsInParent<Canvas>(true).All(c => c.enabled)
            && graphic.GetComponentsInParent<CanvasGroup>(true).All(g => g.enabled == false || g.alpha > 0);

        /// <summary>Within the screen by the anchored positions from the canvas down (the UI's own offsets).</summary>
        static bool OnScreen(Transform ui)
        {
            Vector2 at = Vector2.zero;
            for (Transform t = ui; t != null; t = t.parent)
                if (t is RectTransform rect) at += rect.anchoredPosition;
            return Mathf.Abs(at.x) <= Screen.width / 2f && Mathf.Abs(at.y) <= Screen.height / 2f;
        }
    }
}
