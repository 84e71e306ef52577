/*
 * Contract for bullets that are set up with a direction, start position, side, entity id and
 * definition.
 */
using System;
using UnityEngine;

public interface IToolInteractableBullet
{
    void Init(Vector3 _flydir, Vector3 _startPos, bool _isEnemyBullet, String _entityID, BulletBase _bulletBase);
    Vector3 GetFlyDir();
}
