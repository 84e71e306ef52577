/*
 * Serializable setting that links an input action to a loca variable name and path.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

[Serializable]
public struct GlobalLocaStringConfig
{
    public InputActionReference inputAction;
    public string connectedToGlobalLocaVar;
    public string locaVarPath;
}
