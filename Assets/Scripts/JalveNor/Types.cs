// Namespace that GameEventManager, StartTimelineTrigger, PauseTimeline, Aimer and others import.
// The shared enums and structs are declared in the global namespace, so the files without that
// using line find them too.
namespace JalveNor.Types
{
}
