// Namespace of the feedback code; ChangeStateViaButton and others import it.
namespace JalveNor.Lorvatix.Feedback
{
}
