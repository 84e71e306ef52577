// Namespace of the math helpers; DrivenBehaviour imports it.
namespace JalveNor.Math
{
}
