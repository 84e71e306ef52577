/*
 * Popup that shows the icon, localized name and shop description of a tool or upgrade reported by
 * ToolHintObserver. It is closed by its button or by HintWindowCloseCue. Hiding uses CanvasGroup
 * fields instead of deactivating, so the subscriptions stay live. isInCueAndVisible keeps the
 * window in the close cue at most once.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

public class ItemCollectedDisplay : MonoBehaviour, IClosableUI
{
   [SerializeField]
   CanvasGroup canvasGroup;
   [SerializeField]
   Image toolImage;
   [SerializeField]
   ToolHintObserver hintObserver;
   [SerializeField]
   Button hideButton;

   [SerializeField]
   LocalizeStringEvent dynamicLoclizedHeadline;
   [SerializeField]
   LocalizeStringEvent descriptionLocalizedEvent;

   private bool isInCueAndVisible;

   private void OnEnable()
   {
      hintObserver.OnNewToolAdded += ShowHint;
      hintObserver.OnUpgradeAdded += ShowHint;
      hideButton.onClick.AddListener(HideHint);
      // Starts hidden on each enable; HideHint removes the window from the cue only if it was
      // visible.
      HideHint();
   }

   private void OnDisable()
   {
      hintObserver.OnNewToolAdded -= ShowHint;
      hintObserver.OnUpgradeAdded -= ShowHint;
      hideButton.onClick.RemoveListener(HideHint);
   }

   public void SetVisible(bool visible)
   {
      if(visible == false)
      {
         canvasGroup.alpha = 0;
         canvasGroup.blocksRaycasts = false;
         canvasGroup.interactable = false;

         HintWindowCloseCue.instance.RemoveFromCue(this);
      }
      else
      {
         canvasGroup.alpha = 1;
         canvasGroup.blocksRaycasts = true;
         canvasGroup.interactable = true;

         HintWindowCloseCue.instance.AddToCue(this);
      }

      isInCueAndVisible = visible;
   }

   void ShowHint(ItemsBase tool)
   {
      toolImage.sprite = tool.SpriteAsset.InGameSrite;

      dynamicLoclizedHeadline.StringReference = tool.GetItemNameLoca();
      dynamicLoclizedHeadline.RefreshString();
      descriptionLocalizedEvent.StringReference = tool.GetShopDescriptionStrin();
      descriptionLocalizedEvent.RefreshString();

      // A new item arriving while the window is open only swaps the content, so the window is not
      // added to the cue a second time.
      if (isInCueAndVisible == false)
      {
         SetVisible(true);
      }
   }

   void HideHint()
   {
      canvasGroup.alpha = 0;
      canvasGroup.blocksRaycasts = false;
      canvasGroup.interactable = false;

      if (isInCueAndVisible)
      {
         isInCueAndVisible = false;
         HintWindowCloseCue.instance.RemoveFromCue(this);
      }
   }
}
