/*
 * Contract for pooled objects that receive their ObjectPool through InitPoolable and expose
 * Release.
 */
using UnityEngine;
using UnityEngine.Pool;

public interface IPoolable
{
    public void InitPoolable(ObjectPool<GameObject> pool);
    public void Release();
}
