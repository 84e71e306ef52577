// Namespace that DamageTriggerAppear imports. The save contracts it implements (ITempSaveable,
// ISave) are declared in the global namespace, so their other implementers find them without it.
namespace JalveNor.Lorvatix.SerializableData
{
}
