// Namespace that GenericChessMovement and GetAvoidDir import. The visual helpers they use
// (VectorHelper, BulletForeshadowContainer…) are declared in the global namespace, so the files
// without that using line find them too.
namespace JalveNor.Visual
{
}
