/*
 * Gives a UI button an instance method that deletes the saved progress file.
 */
using UnityEngine;

public class DeleteGameButton : MonoBehaviour
{
    public void Delete()
    {
        DeleteSaveGame.Delete();
    }
}
