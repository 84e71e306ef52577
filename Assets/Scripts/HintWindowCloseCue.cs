/*
 * Scene singleton, set in Awake, that lists open closable windows in the order they were shown.
 * CloseCue hides only the newest window, and the windows shown here remove themselves when hidden.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class HintWindowCloseCue : MonoBehaviour
{
   public static HintWindowCloseCue instance;
   public List<IClosableUI> activeWindows = new List<IClosableUI>();

   void Awake()
   {
      instance = this;
   }

   public void AddToCue(IClosableUI hintWindow) 
   { 
      activeWindows.Add(hintWindow);
   }

   public void RemoveFromCue(IClosableUI hintWindow)
   {
      activeWindows.Remove(hintWindow); 
   }

   public void CloseCue()
   {
      if (activeWindows.Count == 0)
         return;
      var prioHintIndex = activeWindows.Count - 1;
      var latestWindow = activeWindows[prioHintIndex];
      latestWindow.SetVisible(false);
   }
}
