/*
 * A ToolSlot subtype that adds no behaviour, giving equip slots their own type.
 */
using UnityEngine;

public class ToolEquipSlot : ToolSlot
{
}
