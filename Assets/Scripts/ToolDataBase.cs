/*
 * Asset listing the available tools, with a linear lookup by UniqueID.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ToolDataBase", menuName = "Tools/Tool DataBase")]
public class ToolDataBase : ScriptableObject
{
    [SerializeField] ToolBase[] availableTools;

    public ToolBase[] GetAvailableTools()
    {
        return availableTools;
    }

    /// <summary>
    /// Skips null slots with a warning and returns the first tool whose UniqueID matches; if none
    /// matches, it logs an error and returns null.
    /// </summary>
    public ToolBase GetToolViaiD(string toolID)
    {
        
        foreach (var tool in availableTools)
        {
            if(tool == null)
            {
                Debug.LogWarning("Tool is null in database array");
                continue;
            }

            if(tool.UniqueID == toolID)
            {
                return tool;
            }
        }

        Debug.LogError("Warning " + toolID + " could not be found");
        return null;
    }
}
