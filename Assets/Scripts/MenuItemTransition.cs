/*
 * Base for menu item show and hide transitions; Unity's Awake calls the subclass Init.
 */
using UnityEngine;

public abstract class MenuItemTransition : MonoBehaviour
{
    public bool hideOnStart = true;
    
    public abstract void Show();
    public abstract void Hide();
    public abstract void Init();

    void Awake()
    {
        Init();
    }
}
