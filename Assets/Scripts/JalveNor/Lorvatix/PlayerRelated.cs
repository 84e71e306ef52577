// Namespace of the player related code; UEffectGetTool, UEffectShotStar and UpgradeStore import
// it. IToolUser, ToolUserPlayer and ICharacterStats are declared in the global namespace.
namespace JalveNor.Lorvatix.PlayerRelated
{
}
