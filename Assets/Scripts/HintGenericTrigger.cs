/*
 * Trigger whose execution sends its localized hint text to GameEventManager, to be shown as a
 * generic hint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class HintGenericTrigger : TriggerBase
{
   [SerializeField]
   LocalizedString hintText;

   public override void SetActive(bool _active)
   {
      isActive  = _active;
   }

   protected override IEnumerator ExecuteTigger()
   {
      GameEventManager.instance.TriggerHint(hintText.GetLocalizedString());
      yield break;
   }
}
