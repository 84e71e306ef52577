/// <summary>
/// Contract for objects that can be frozen or unfrozen through a single bool argument.
/// </summary>
public interface IFreezeable
{
    public void Freeze(bool _input);
}
