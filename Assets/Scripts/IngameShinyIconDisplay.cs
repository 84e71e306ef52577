/*
 * World-space icon and localized label whose visual group is hidden on every enable. SetupFeedback
 * assigns the sprite and string, and Show toggles the group and records the result in IsVisible.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;

public class IngameShinyIconDisplay : MonoBehaviour
{
   [SerializeField]
   SpriteRenderer spriteRenderer;
   [SerializeField]
   GameObject visGrp;
   [SerializeField]
   LocalizeStringEvent stringEventLabel;

   private bool isVisible;
   public bool IsVisible => isVisible;

   private void OnEnable()
   {
      visGrp.SetActive(false);
   }

   public void SetupFeedback(LocalizedString locString, Sprite icon)
   {
      spriteRenderer.sprite = icon;
      stringEventLabel.StringReference = locString;
   }

   public void Show(bool show)
   {
      visGrp.SetActive(show);
      isVisible = show;
   }
}
