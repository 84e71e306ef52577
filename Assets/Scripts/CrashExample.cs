using System;
using System.Collections;
using UnityEngine;

public class CrashExample : MonoBehaviour
{
    IEnumerator Start()
    {
        // Waiting one second lets the scene finish starting before the exception is thrown.
        yield return new WaitForSeconds(1f);
        
        // Manueller Crash, damit Unity einen Stacktrace generiert
        throw new Exception("Test-Crash! Unity Crash Reporter funktioniert.");
    }
}
