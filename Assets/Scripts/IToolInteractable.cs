/*
 * Contract for objects that report one of three tags and can be switched active or inactive.
 */
using UnityEngine;

public interface IToolInteractable
{
    public enum Tags
    {
        BULLET = 0, ENEMY = 1, PLAYER = 2
    }
    void SetIsActive(bool _input);
    Tags GetTag();
}
