/*
 * Deletes Progress.sav in the persistent data folder. File.Delete does nothing if the file does
 * not exist.
 */
using UnityEngine;

public class DeleteSaveGame : MonoBehaviour
{
    public static void Delete()
    {
        string path = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "Progress.sav");
        System.IO.File.Delete(path);
    }

    public void TriggerDelete()
    {
        Delete();
    }
}
