// Namespace of the input binding code; ChangeStateViaButton imports it.
namespace JalveNor.InputBindings
{
}
