/*
 * A serializable value that pairs a toolID with its ammount and app counts.
 */
using System;
using UnityEngine;

[System.Serializable]
public struct ToolListElement{
    public int toolID;
    public int ammount;
    public int app;

    public ToolListElement(int toolID, int ammount, int app)
    {
        this.toolID = toolID;
        this.ammount = ammount;
        this.app = app;
    }
}
