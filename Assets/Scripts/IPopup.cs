/*
 * Contract for popups that can be shown and closed, and that expose their root GameObject.
 */
using UnityEngine;

public interface IPopup
{
    void Close();
    void Show();

    GameObject GetGameObject();
}
