// Defines different particle types
public enum ParticleType 
{
    Explosion,
    Dust,
    Heal,
    Fire,
    Puff
}
