/*
 * Polls the legacy Input API each frame to decide whether the player is using a gamepad or mouse
 * and keyboard. OnInputStateChanged is raised once in Start with the initial state, then again
 * whenever the state changes. Mouse activity switches either other state to MOUSEANDKEYBOARD,
 * while gamepad activity switches only MOUSEANDKEYBOARD to GAMEPAD.
 */
using UnityEngine;

public class InputObserver : MonoBehaviour
{
    public enum InputStates
    {
        GAMEPAD,
        MOUSEANDKEYBOARD,
        ONLYKEYBOARD
    }
    interface InputState
    {
        void MouseWasUsed();
        void GamePadWasUsed();
    }
    public System.Action<InputStates> OnInputStateChanged;
    InputStates state = InputStates.MOUSEANDKEYBOARD;

    void Start()
    {
        OnInputStateChanged?.Invoke(state);
    }

    void Update()
    {
        // Comparing against the state saved before the transitions means listeners hear only real
        // changes, not every frame.
        InputStates oldState = state;
        if (state == InputStates.GAMEPAD)
        {
            if (MouseWasUsed())
            {
                state = InputStates.MOUSEANDKEYBOARD;
            }
        }
        else if (state == InputStates.ONLYKEYBOARD)
        {
            if (MouseWasUsed())
            {
                state = InputStates.MOUSEANDKEYBOARD;
            }
        }
        else if (state == InputStates.MOUSEANDKEYBOARD && GamepadWasUsed())
        {
            state = InputStates.GAMEPAD;
        }

        if (oldState != state)
        {
            OnInputStateChanged?.Invoke(state);
        }
    }

    bool GamepadWasUsed()
    {
        //Check button input
        for (int i = 0; i < 20; i++)
        {
            if (Input.GetKey("joystick button " + i.ToString()))
            {
                return true;
            }
        }
        //Check axis input
        for (int i = 1; i <= 10; i++)
        {
            // Each JoystickNAxis for N from 1 to 10 must exist in the Input Manager; readings
            // above 0.1 count as use, so slight stick drift is ignored.
            if (Mathf.Abs(Input.GetAxis("Joystick" + i.ToString() + "Axis")) > 0.1f)
            {
                return true;
            }
        }

        return false;
    }

    bool MouseWasUsed()
    {
        if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
        {
            return true;
        }

        if (Input.mouseScrollDelta.y != 0)
        {
            return true;
        }

        if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))
        {
            return true;
        }

        return false;
    }
}
