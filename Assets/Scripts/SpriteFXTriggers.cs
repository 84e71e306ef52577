// Defines SpriteFXTriggers
public enum SpriteFXTriggers
{ 
    /// <summary>
    /// Boost equals 0 and is the default; later members count up in declaration order.
    /// </summary>
    Boost,
    Energy,
    Air,
    Air01,
    Air02,
    Puff,
    Mark,
    Wave,
    BubblePuff,
    FireBurst,
    LineField,
    WalkMark,
    Teleport,
    DEATH,
    PoffUnder,
    QuickPoff,
    ToolSpecial,
    longEarthExplode

}
