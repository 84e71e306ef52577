/*
 * Shows one-off tutorial hints in response to game and storage events. Each hint is preceded by
 * CloseAllHints, so only one hint is open at a time. Events subscribed in Start and removed in
 * OnDestroy update counters and shown-flags that decide whether a hint still has to appear. These
 * are captured and restored through ISave, so restored values suppress hints already seen. Flags
 * are set when a hint is opened, not when it is closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelpSystemObserver : MonoBehaviour, ISave
{
   [SerializeField]
   private HintWindow bagHint;
   [SerializeField]
   private HintWindow openBagHint;
   [SerializeField]
   private HintWindow showDangerAreaHint;
   [SerializeField]
   private HintWindow instantEffectHint;
   [SerializeField]
   private HintWindow skippHint;
   [SerializeField]
   private HintWindow pushHint;
   [SerializeField]
   private HintWindow slotSelectHint;
   [SerializeField]
   private HintWindow upgradeHint;
   [SerializeField]
   private HintWindow upgradeEquipHint;
   [SerializeField]
   private HintWindow walkHint;
   [SerializeField]
   private HintWindow targetHint;
   [SerializeField]
   private HintWindow genericHint;

   /// <summary>
   /// Counters fire hints only at exact values (1 or 2), so they keep counting past them without
   /// showing anything.
   /// </summary>
   int toolsAdded = 0;
   bool bagWasShown = false;
   bool upgradeEquipHintWasShown = false;
   int combatsStarted = 0;
   bool instantWasShown = false;
   bool pushWasShown = false;
   int stepsMade = 0;
   int upgradesAdded = 0;
   bool walkHintWasShown = false;

   private void Start()
   {
      DrinkStorage.OnItemAdded += CheckForToolHint;
      GameEventManager.instance.OnStateChanged += CheckForBagHint;
      GameEventManager.instance.OnPlayerBagIsNowAwailable += ShowOpenBaghint;
      GameEventManager.instance.OnCombatStarted += HandleCombatHints;
      GameEventManager.instance.OnInstantEffect += HandleInstantHint;
      GameEventManager.instance.OnEnemyFalls += HandlePush;
      GameEventManager.instance.OnNewUpgradeAdded += HandleUpgradeHint;
      GameEventManager.instance.OnHintTriggered += ShowGenericHint;

      CloseAllHints();

      // The walk hint is skipped only if a restore has set walkHintWasShown before Start runs.
      if (!walkHintWasShown)
      {
         ShowWalkHint();
      }
   }

   private void OnDestroy()
   {
      DrinkStorage.OnItemAdded -= CheckForToolHint;
      GameEventManager.instance.OnStateChanged -= CheckForBagHint;
      GameEventManager.instance.OnPlayerBagIsNowAwailable -= ShowOpenBaghint;
      GameEventManager.instance.OnCombatStarted -= HandleCombatHints;
      GameEventManager.instance.OnInstantEffect -= HandleInstantHint;
      GameEventManager.instance.OnEnemyFalls -= HandlePush;
      GameEventManager.instance.OnNewUpgradeAdded -= HandleUpgradeHint;
      GameEventManager.instance.OnHintTriggered -= ShowGenericHint;
   }

   /// <summary>
   /// This hint has no flag; DrinkStorage raises the event only when bagAvailable turns true.
   /// </summary>
   void ShowOpenBaghint()
   {
      CloseAllHints();
      openBagHint.SetVisible(true);
   }

   /// <summary>
   /// Delayed, so the state change that starts the level does not close it at once.
   /// </summary>
   void ShowWalkHint()
   {
      CloseAllHints();
      StartCoroutine(ShowDelayed(walkHint));
      // The flag is set when the delay starts, not when the window actually opens.
      walkHintWasShown = true;
   }

   private void HandlePush(GameObject enemy)
   {
      // Shown on the first enemy fall only; the enemy argument is not used.
      if(!pushWasShown)
      {
         CloseAllHints();
         pushHint.SetVisible(true);
         pushWasShown = true;
      }
   }

   /// <summary>
   /// The first fight shows where enemies will strike; later fights only count.
   /// </summary>
   private void HandleCombatHints()
   {
      combatsStarted++;

      if (combatsStarted == 1)
      {
         CloseAllHints();
         showDangerAreaHint.SetVisible(true);
      }
   }

   private void HandleInstantHint(string effect)
   {
      if(!instantWasShown)
      {
         CloseAllHints();
         instantEffectHint.SetVisible(true);
         instantWasShown = true;
      }
   }

   void CheckForToolHint(DrinkStorage storage, ToolBase tool, DrinkSetupUi drinkSetupUI)
   {
      // OnItemAdded is raised only when a tool enters an empty slot; adding to an occupied slot is
      // not counted. The first tool shows the target hint, the second the slot hint, and later
      // tools show nothing.
      toolsAdded++;

      if (toolsAdded == 1)
      {
         FirstToolAdded();
      }
      else if (toolsAdded == 2)
      {
         SecondToolAdded();
      }
   }

   /// <summary>
   /// Any state change other than a first visit to Inventory or Upgradestore closes all hints,
   /// so a hint lasts only until the next state change.
   /// </summary>
   void CheckForBagHint(GameStates state)
   {
      if(state == GameStates.Inventory && !bagWasShown)
      {
         CloseAllHints();
         bagHint.SetVisible(true);
         bagWasShown = true;
      }
      else if(state == GameStates.Upgradestore && !upgradeEquipHintWasShown)
      {
         CloseAllHints();
         upgradeEquipHint.SetVisible(true);
         upgradeEquipHintWasShown = true;
      }
      else
      {
         CloseAllHints();
      }
   }

   void HandleUpgradeHint()
   {
      // Only counted and saved; no hint opens here.
      upgradesAdded++;
   }

   void SecondToolAdded()
   {
      CloseAllHints();
      slotSelectHint.SetVisible(true);
   }

   /// <summary>
   /// The first tool explains aiming with it.
   /// </summary>
   void FirstToolAdded()
   {
      CloseAllHints();
      targetHint.SetVisible(true);
   }

   /// <summary>
   /// Shown every time with no flag; the text is set after the window becomes visible.
   /// </summary>
   void ShowGenericHint(string hintText)
   {
      CloseAllHints();
      genericHint.SetVisible(true);
      genericHint.SetText(hintText);
   }

   IEnumerator ShowDelayed(HintWindow window)
   {
      // WaitForSeconds uses scaled time, and the coroutine stops if this object is disabled before
      // it finishes.
      yield return new WaitForSeconds(2);
      window.SetVisible(true);
   }

   public void CloseAllHints()
   {
      // Each HintWindow hidden here also removes itself from HintWindowCloseCue.
      bagHint.SetVisible(false);
      openBagHint.SetVisible(false);
      showDangerAreaHint.SetVisible(false);
      instantEffectHint.SetVisible(false);
      skippHint.SetVisible(false);
      pushHint.SetVisible(false);
      slotSelectHint.SetVisible(false);
      upgradeHint.SetVisible(false);
      upgradeEquipHint.SetVisible(false);
      walkHint.SetVisible(false);
      targetHint.SetVisible(false);
      genericHint.SetVisible(false);
   }

   public void RestorePersistentState(object state)
   {
      // state must be a SaveData produced by CapturePersistantState.
      SaveData data = (SaveData)state;

      toolsAdded = data.ToolsAdded;
      bagWasShown =  data.BagWasShown;
      combatsStarted = data.CombatsStarted;
      instantWasShown = data.InstantWasShown;
      pushWasShown = data.PushWasShown;
      stepsMade = data.StepsMade;
      upgradesAdded = data.UpgradesAdded;
      upgradeEquipHintWasShown = data.UpgradeEquipHintWasShown;
      walkHintWasShown = data.WalkHintWasShown;
   }

   public object CapturePersistantState()
   {
      return new SaveData(toolsAdded, bagWasShown, combatsStarted, instantWasShown, pushWasShown, stepsMade, upgradesAdded, upgradeEquipHintWasShown, walkHintWasShown);      
   }

   /// <summary>
   /// Flat snapshot of the counters and flags. Each property maps to one private field.
   /// </summary>
   [Serializable]
   private struct SaveData 
   {
      private int toolsAdded;
      private bool bagWasShown; 
      private int combatsStarted;
      private bool instantWasShown;
      private bool pushWasShown;
      private int stepsMade;
      private int upgradesAdded;
      private bool upgradeEqipHintWasShown;
      private bool walkHintWasShown;

      public SaveData(int toolsAdded, bool bagWasShown, int combatsStarted, bool instantWasShown, bool pushWasShown, int stepsMade, int upgradesAdded, bool upgradeEquipHintWasShown, bool walkHintWasShown)
      {
         this.toolsAdded = toolsAdded;
         this.bagWasShown = bagWasShown;
         this.combatsStarted = combatsStarted;
         this.instantWasShown = instantWasShown;
         this.pushWasShown = pushWasShown;
         this.stepsMade = stepsMade;
         this.upgradesAdded = upgradesAdded;
         this.upgradeEqipHintWasShown = upgradeEquipHintWasShown;
         this.walkHintWasShown = walkHintWasShown;
      }

      public int ToolsAdded { get => toolsAdded; set => toolsAdded = value; }
      public bool BagWasShown { get => bagWasShown; set => bagWasShown = value; }
      public int CombatsStarted { get => combatsStarted; set => combatsStarted = value; }
      public bool InstantWasShown { get => instantWasShown; set => instantWasShown = value; }
      public bool PushWasShown { get => pushWasShown; set => pushWasShown = value; }
      public int StepsMade { get => stepsMade; set => stepsMade = value; }
      public int UpgradesAdded { get => upgradesAdded; set => upgradesAdded = value; }
      public bool UpgradeEquipHintWasShown { get => upgradeEqipHintWasShown; set => upgradeEqipHintWasShown = value; }
      public bool WalkHintWasShown { get => walkHintWasShown; set => walkHintWasShown = value; }
   }
}
