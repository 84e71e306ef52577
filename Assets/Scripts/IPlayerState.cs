/// <summary>
/// Player state contract with enter and exit hooks plus equip and targeting events.
/// </summary>
public interface IPlayerState
{
    void StateEntered();
    void StateExited();
    void GotEquipEvent();
    void GotTargetStartedEvent();
    void GotTargetChanceledEvent();
}
