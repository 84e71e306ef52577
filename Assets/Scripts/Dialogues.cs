/*
 * Reads the dialogue CSV sheet once, on the first lookup, into a static dictionary. Each entry
 * maps an ID to its English and German text, and lookups return the German text.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dialogues : MonoBehaviour
{
    public static Dictionary<string, LocaText> allDialogues;

    public static void InitAllDialogues()
    {
        var rows = CSVReader.Read("GameSheets/Dialogues");
        allDialogues = new Dictionary<string, LocaText>();

        for (int i = 0; i < rows.Count; i++)
        {
            string id = (string)rows[i]["ID"];
            string eng = (string)rows[i]["ENGLISH"];
            string ger = (string)rows[i]["GERMAN"];
            LocaText newText = new LocaText();
            newText.english = eng;
            newText.german = ger;
            // Dictionary.Add throws on a repeated key, so every ID in the sheet must be unique.
            allDialogues.Add(id, newText);
        }
    }

    public static string GetDialogue(string _dialogueID)
    {
        Language language = Language.GERMAN;
        if (allDialogues == null)
        {
            InitAllDialogues();
        }

        if (!allDialogues.ContainsKey(_dialogueID))
        {
            Debug.Log("WARNING NO LOKA FOUND: " + _dialogueID);
            // An unknown ID is returned unchanged, so the caller still gets a string back.
            return _dialogueID;
        }

        if (language == Language.ENGLISH)
        {
            return allDialogues[_dialogueID].english;
        }
        else if (language == Language.GERMAN)
        {
            return allDialogues[_dialogueID].german;
        }

        return "WARNING NO LOKA FOUND";
    }
}
public class LocaText
{
    public string english;
    public string german;
}
