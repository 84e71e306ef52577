// Namespace that Aimer imports; nothing from it is used there. The spawn and stats types are
// declared in the global namespace.
namespace Stats.Spawn
{
}
