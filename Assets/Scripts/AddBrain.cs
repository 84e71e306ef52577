/*
 * Pickup item that can be collected only when the user reports room for brain cells, and then adds
 * one.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AddBrain", menuName = "Tools/AddBrain")]
public class AddBrain : ItemsBase
{
    public override bool CanCollect(IToolUser toolUser)
    {
        return toolUser.CanAddBrainCells();
    }

    public override bool Collect(IToolUser toolUser)
    {
        toolUser.AddBrainCells(1);
        return true;
    }
}
