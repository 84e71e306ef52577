// Namespace that InteractableSetActiveSwitch, InteractableStartCutscene and
// PlayerInputKeyboardCpointer import. They call no extension method; the helpers of this project
// (Array2DHelper, VectorHelper…) are declared in the global namespace.
namespace JalveNor.GarteLin.Extensions
{
}
