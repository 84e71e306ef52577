/*
 * Hint panel that shows or hides all its visual objects together. It registers with
 * HintWindowCloseCue when shown and unregisters when hidden, so the cue can close it.
 */
using TMPro;
using UnityEngine;

public class HintWindow : MonoBehaviour, IClosableUI
{
   [SerializeField]
   GameObject[] visObjects;
   [SerializeField]
   TextMeshProUGUI textField;

   public void SetVisible(bool input)
   {
      for (int i = 0; i < visObjects.Length; i++)
      {
         visObjects[i].SetActive(input);
      }

      if(input)
         HintWindowCloseCue.instance.AddToCue(this);
      else
         HintWindowCloseCue.instance.RemoveFromCue(this);
   }

   public void SetText(string textToSet)
   {
      textField.text= textToSet;
   }
}
