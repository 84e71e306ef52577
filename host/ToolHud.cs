// Host: the player's tool parts beside its drink slots, as the player prefab holds them: the popups that show a
// drink's name, description and info, the targeting feedback (the drink in use, lit while it aims), the tools
// overview with its toggle, the loading bubble, the tile marks the targetings use (ToolFeedback, ToolMarkPool),
// the effect store for temporary effects, and the Pushable that lets a drink's recoil push the player.
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static class ToolHud
    {
        /// <summary>Adds the tool parts to the player prefab; returns the targeting feedback for its ToolUserPlayer.</summary>
        public static ToolTargetingFeedback Build(GameObject player, Transform ui, MapEntity entity)
        {
            GameObject hover = MakeUi("ItemHover", ui);
            GameObject hoverGroup = MakeUi("ItemHoverGroup", hover.transform);
            hover.AddComponent<ItemHoverPopup>()
                .Set("nameLocaEvent", MakeText("HoverName", hoverGroup.transform).gameObject.AddComponent<LocalizeStringEvent>())
                .Set("descriptionLocaEvent", MakeText("HoverDescription", hoverGroup.transform).gameObject.AddComponent<LocalizeStringEvent>())
                .Set("itemImage", MakeUi("HoverImage", hoverGroup.transform).AddComponent<Image>())
                .Set("visibleGRP", hoverGroup)
                .Set("toggleInfo", InputActionReference.Create(InputSystem.actions.FindAction("ToggleInfo")));

            GameObject info = MakeUi("ToolInfo", ui);
            info.AddComponent<ToolShowInfoPopup>()
                .Set("tweenTransform", (RectTransform)info.transform)
                .Set("toolImage", MakeUi("ToolInfoImage", info.transform).AddComponent<Image>())
                .Set("labelToolName", MakeText("ToolInfoName", info.transform))
                .Set("labelToolDescription", MakeText("ToolInfoDescription", info.transform));

            Image targetIcon = MakeUi("TargetingIcon", ui).AddComponent<Image>();
            ToolTargetingFeedback targeting = Make("TargetingFeedback", ui).AddComponent<ToolTargetingFeedback>()
                .Set("toolImages", new[] { targetIcon });

            GameObject overview = MakeUi("ToolsOverview", ui);
            MakeUi("ToolsOverviewButton", ui).AddComponent<ToolsOverviewToggle>();
            for (int i = 1; i <= 4; i++)
            {
                GameObject item = MakeUi("ToolsOverviewItem" + i, overview.transform);
                item.AddComponent<ToolsOverviewItem>()
                    .Set("toolImage", MakeUi("Image", item.transform).AddComponent<Image>())
                    .Set("nameLabel", MakeText("Name", item.transform))
                    .Set("descriptionLabel", MakeText("Description", item.transform));
                item.SetActive(false);
            }

            GameObject bubble = Make("LoadingBubble", player.transform, new Vector3(0, 1, 0));
            bubble.AddComponent<Animator>();
            bubble.AddComponent<LoadingBubbleManager>().Set("bubbleSkins", new[]
            {
                new BubbleData { idleAnimationClip = Clip("BubbleIdle"), appearAnimationClip = Clip("BubbleAppear"),
                    hideAnimationClip = Clip("BubbleHide"), loadingAnimationClip = Clip("BubbleLoading") },
            });

            GameObject mark = LevelScene.Prefab("Mark");
            SpriteRenderer markSprite = mark.AddComponent<SpriteRenderer>();
            mark.AddComponent<Mark>().Set("spriteR", markSprite).Set("inRange", Sprite.Create("InRange")).Set("danger", Sprite.Create("Danger"));
            player.AddComponent<ToolFeedback>().Set("markPrefab", mark.GetComponent<Mark>());
            Make("ToolMarkPool", ui).AddComponent<ToolMarkPool>().Set("patternMark", Drinks.PatternMark);

            SpriteRenderer effectIcon = Make("EffectIcon", player.transform, new Vector3(0, 1, 0)).AddComponent<SpriteRenderer>();
            effectIcon.enabled = false;
            player.AddComponent<EffectStore>().Set("effectIcon", effectIcon);
            player.AddComponent<Pushable>().Set("myEntity", entity);
            return targeting;
        }

        static AnimationClip Clip(string name) => new AnimationClip { name = name };
    }
}
