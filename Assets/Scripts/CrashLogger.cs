/*
 * Appends Unity warnings, errors and exceptions, each with a timestamp and any stack trace, to
 * crashlog.txt under persistent data, and keeps running across scene loads. Awake subscribes the
 * handler and OnDestroy removes it. Once the file exceeds one megabyte, it is deleted before the
 * next entry is written.
 */
using System.IO;
using UnityEngine;

public class CrashLogger : MonoBehaviour
{
    private string logPath;
    private const long MaxFileSize = 1024 * 1024; // 1 MB

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        logPath = Path.Combine(Application.persistentDataPath, "crashlog.txt");
        Application.logMessageReceived += HandleLog;
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (type != LogType.Exception && type != LogType.Error && type != LogType.Warning)
            return;

        try
        {
            // Alte Logs löschen, wenn zu groß
            if (File.Exists(logPath) && new FileInfo(logPath).Length > MaxFileSize)
            {
                File.Delete(logPath);
            }

            // Passing true opens the file in append mode, which also creates it when it was just
            // deleted or does not exist yet.
            using (StreamWriter writer = new StreamWriter(logPath, true))
            {
                writer.WriteLine($"[{System.DateTime.Now}] {type}: {logString}");
                if (!string.IsNullOrEmpty(stackTrace))
                {
                    writer.WriteLine(stackTrace);
                }
                // A blank line separates consecutive entries.
                writer.WriteLine("");
            }
        }
        catch { }
    }

    void OnDestroy()
    {
        Application.logMessageReceived -= HandleLog;
    }
}
