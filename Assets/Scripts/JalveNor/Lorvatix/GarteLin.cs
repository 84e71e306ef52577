// Namespace that GameEventNarration imports; the tools themselves are declared in JalveNor.GarteLin.
namespace JalveNor.Lorvatix.GarteLin
{
}
