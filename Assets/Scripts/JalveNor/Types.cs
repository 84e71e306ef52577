// Namespace that the shared types were imported from (GameEventManager, StartTimelineTrigger,
// PauseTimeline, Aimer…). The enums and structs of this folder are declared in the global
// namespace, so the files without that using line find them too.
namespace JalveNor.Types
{
}
