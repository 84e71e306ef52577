// Namespace that Vorsteller imports. The helpers are declared in the global namespace (Helper,
// VectorHelper, MathHelper…), so the files without that using line find them too.
namespace JalveNor.Helper
{
}
