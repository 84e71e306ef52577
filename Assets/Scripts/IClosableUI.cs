/*
 * Contract for UI elements that are shown or hidden by a single flag.
 */
using UnityEngine;

public interface IClosableUI
{
    void SetVisible(bool visible);
}
