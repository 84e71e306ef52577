/*
 * Contract for objects that react when touched, receiving the GameObject that touched them.
 */
using UnityEngine;

public interface ITouchable
{
    void GotTouched(GameObject toucher);
}
