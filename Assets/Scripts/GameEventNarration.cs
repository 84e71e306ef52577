/*
 * Shows a narration line as on-screen cutscene text and plays an audio entry by ID. A coroutine
 * then polls each frame until that audio stops, clears the text and runs an optional callback.
 * Starting a new narration stops every coroutine on this component, so an earlier narration's
 * clear and callback are dropped. It also listens for items added to drink storage, records each
 * item the first time it arrives, and logs a message for the item with ID "Bomb".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JalveNor.Lorvatix.GarteLin;
using UnityEngine;
using UnityEngine.Localization;

public class GameEventNarration : MonoBehaviour
{
    public static GameEventNarration instance;

    public LocalizedStringTable dat;
    int died;
    int drinksOwning;
    int usedDrink;
    private List<ItemsBase> itemsCollected = new List<ItemsBase>();

    public void Awake()
    {
        instance = this;
        DrinkStorage.OnItemAdded += ItemAdded;
    }

    private void OnDestroy()
    {
        DrinkStorage.OnItemAdded -= ItemAdded;
    }

    public void TriggerNarration( string text, string audioID, Action FinishedCallBack = null )
    {
        CutsceneText.instance.SetText( text );
        Debug.Log( "Set text " + text );

        AudioController.Play( audioID );

        // Cancels any earlier narration's wait, so only the newest narration clears the text and
        // fires its callback.
        StopAllCoroutines();
        StartCoroutine( CheckForNarationFinish( audioID, FinishedCallBack ) );
    }

    IEnumerator CheckForNarationFinish( string audioID, Action FinishedCallBack = null )
    {
        while ( AudioController.IsPlaying( audioID ) )
        {
            yield return null;
        }

        CutsceneText.instance.SetText( "" );

        //Actions
        FinishedCallBack?.Invoke();
    }


    void ItemAdded( DrinkStorage storage, ToolBase drinkSetup, DrinkSetupUi slot )
    {
        //Comment out to trigger it every time we Add a tool.
        if ( !itemsCollected.Contains( drinkSetup ) )
        {
            itemsCollected.Add( drinkSetup );
            GotItemTheFirstTime( drinkSetup );
        }
    }


    void GotItemTheFirstTime( ToolBase item )
    {
        if ( item.UniqueID == "Bomb" )
        {
            Debug.Log( "Now you have a Bomb" );
        }
    }
}
