// Namespace that GetBestPosForPatternAttack, GetPatternAttackPos and TempeffectAttackModifier import.
// The stats types they use (PlayerStats, DamageHandlerEnemy, AiSettingsContainer…) are declared in
// the global namespace, so the files without that using line find them too.
namespace JalveNor.Lorvatix.Stats
{
}
