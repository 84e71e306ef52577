// Tests of the input scheme: InputUpdate follows the device used last and raises
// OnInputSchemeChanged, and GameSettings keeps the scheme for the next scene.
using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Sharing the "Engine" collection with the other engine tests keeps xUnit from running these
    /// alongside them.
    /// </summary>
    [Collection("Engine")]
    public class InputSchemeTests : EngineTest
    {
        /// <summary>
        /// Assigned inside the Build callback, so it stays null until BuildScene has run.
        /// </summary>
        InputUpdate input;
        /// <summary>
        /// Every scheme passed to OnInputSchemeChanged, in the order raised, starting with the one
        /// sent at start-up.
        /// </summary>
        readonly List<InputScheme> changes = new List<InputScheme>();

        /// <summary>The camera (InputUpdate reads the pointer through Camera.main) and the player's input.</summary>
        void BuildScene(InputScheme saved)
        {
            // Set before the scene is built, so InputUpdate starts from this saved scheme rather
            // than from a device.
            GameSettings.inputScheme = saved;
            Engine.Build(() =>
            {
                SceneKit.Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
                input = SceneKit.Make("Player").AddComponent<InputUpdate>().Set("inputActions", InputSystem.actions);
            });
            // Subscribing before any frame runs lets the scheme sent at start-up be recorded too.
            input.OnInputSchemeChanged += s => changes.Add(s);
            Engine.Frames(2);   // Start sends the scheme it starts with after one frame
        }

        [Fact]
        public void TheSchemeFollowsTheLastDeviceUsed()
        {
            BuildScene(InputScheme.KeyboardOnly);
            // Only the saved scheme has been sent so far; no device has been used yet.
            Assert.Equal(new[] { InputScheme.KeyboardOnly }, changes);

            Mouse.current.SetDelta(new Vector2(4, 0));
            Engine.Frame();
            Assert.Equal(InputScheme.MouseAndKeyboard, input.currentScheme);

            Gamepad.current.PressButton(GamepadButton.South);
            Engine.Frame();
            Assert.Equal(InputScheme.Gamepad, input.currentScheme);

            Keyboard.current.Press(Key.W);
            Engine.Frame();
            Assert.Equal(InputScheme.KeyboardOnly, input.currentScheme);

            Mouse.current.SetDelta(new Vector2(0, 4));
            Engine.Frame();
            // One event per switch: moving the mouse again after the keyboard raises a fresh
            // MouseAndKeyboard entry.
            Assert.Equal(new[] { InputScheme.KeyboardOnly, InputScheme.MouseAndKeyboard, InputScheme.Gamepad,
                InputScheme.KeyboardOnly, InputScheme.MouseAndKeyboard }, changes);
            // GameSettings follows the latest scheme, so the next scene starts with it.
            Assert.Equal(InputScheme.MouseAndKeyboard, GameSettings.inputScheme);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void UsingTheSameDeviceAgainRaisesNothing()
        {
            BuildScene(InputScheme.Gamepad);
            // Drops the start-up event so only events caused by the presses below are counted.
            changes.Clear();

            Gamepad.current.PressButton(GamepadButton.South);
            Engine.Frame();
            Engine.Frames(3);   // nothing used
            // A different button on the same device after idle frames still counts as the same
            // scheme.
            Gamepad.current.PressButton(GamepadButton.East);
            Engine.Frame();

            Assert.Empty(changes);
            Assert.Equal(InputScheme.Gamepad, input.currentScheme);
        }

        [Fact]
        public void AKeyPressedWhileTheMouseIsInUseKeepsTheMouseScheme()
        {
            BuildScene(InputScheme.MouseAndKeyboard);
            changes.Clear();

            // The mouse moves and a key is pressed in the same frame, twice, and the key never
            // takes over.
            for (int i = 0; i < 2; i++)
            {
                Mouse.current.SetDelta(new Vector2(4, 0));
                Keyboard.current.Press(Key.Digit1);
                Engine.Frame();
            }
            Assert.Empty(changes);
            Assert.Equal(InputScheme.MouseAndKeyboard, input.currentScheme);
        }

        [Fact]
        public void TargetingNeedsTheTargetButtonWithTheMouseAndTheAimAxisOtherwise()
        {
            BuildScene(InputScheme.KeyboardOnly);

            // With the keyboard scheme, the Target axis alone is enough to start targeting.
            InputSystem.SetValue("Target", new Vector2(1, 0));
            Engine.Frame();
            Assert.True(input.GetInput().Targeting);

            Mouse.current.SetDelta(new Vector2(4, 0));
            InputSystem.SetValue("Target", new Vector2(1, 0));
            Engine.Frame();
            Assert.Equal(InputScheme.MouseAndKeyboard, input.currentScheme);
            // The same Target value no longer counts once the mouse scheme is active.
            Assert.False(input.GetInput().Targeting);
        }
    }
}
