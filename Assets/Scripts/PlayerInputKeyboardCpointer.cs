/*
 * Moves a cursor marker to the keyboard cursor position reported by InputUpdate and hides its
 * sprite when no cursor input arrives. Handlers are attached in OnEnable and removed in OnDisable,
 * so they follow the object's active state.
 */
using JalveNor.GarteLin.Extensions;
using JalveNor.Map;
using UnityEngine;
using UnityEngine.InputSystem.XInput;

public class PlayerInputKeyboardCpointer : MonoBehaviour
{
    public InputUpdate playerInput;

    [SerializeField] private SpriteRenderer sprite;
    private void OnEnable()
    {
        playerInput.OnKeyboardCoursorPositionChanged += UpdatePosition;
        playerInput.OnNoKeyboardCoursorInput += NoInput;
    }

    private void OnDisable()
    {
        playerInput.OnKeyboardCoursorPositionChanged -= UpdatePosition;
        playerInput.OnNoKeyboardCoursorInput -= NoInput;
    }

    private void UpdatePosition(Vector3 pos)
    {
        // The first position after a NoInput shows the sprite again; the check skips rewriting the
        // flag on every event.
        if (!sprite.enabled)
        {
            sprite.enabled = true;
        }
        transform.position = pos;
    }

    private void NoInput()
    {
        if (sprite.enabled)
        {
            sprite.enabled = false;
        }
    }
}
