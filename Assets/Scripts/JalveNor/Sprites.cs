// Namespace of the sprite animation code; the player's AnimationState classes import it.
namespace JalveNor.Sprites
{
}
