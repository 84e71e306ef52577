/// <summary>
/// Contract for a pool that exposes a single setup call, InitPool.
/// </summary>
public interface IPool
{
    void InitPool();
}
