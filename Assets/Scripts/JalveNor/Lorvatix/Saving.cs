// Namespace of the saving code; OnDieSpawner, OnDieEnemieSpawner, ResetBehaviourOnDie and
// TriggerSetActive import it. ISave and ITempSaveable are declared in the global namespace.
namespace JalveNor.Lorvatix.Saving
{
}
