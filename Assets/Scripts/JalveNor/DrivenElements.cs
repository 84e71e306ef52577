// Namespace of the driven world elements; DrivenBehaviour and InputUpdate import it. Its types are
// declared in the global namespace.
namespace JalveNor.DrivenElements
{
}
