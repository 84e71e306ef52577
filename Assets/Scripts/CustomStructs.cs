/*
 * Two plain data structs sit in an otherwise empty class and hold no logic, so nothing is computed
 * or checked here. PlayerInputData bundles one snapshot of button presses, a movement vector and a
 * raycast hit. CustomInput keeps movement, targeting, aim, scroll and slot state behind properties
 * that only read or write their backing fields. Both are value types, so assigning or returning
 * one copies it, and changing the copy leaves the source untouched.
 */
using UnityEngine;

public class CustomStructs
{
    /// <summary>
    /// The constructor sets all six fields, while default(PlayerInputData) leaves every flag false,
    /// input at Vector2.zero and overObjectHit at a default RaycastHit.
    /// </summary>
    public struct PlayerInputData
    {
        public bool skipPressed;
        public bool firePressed;
        public bool fire2Pressed;
        public bool jumpPressed;
        public Vector2 input;
        /// <summary>
        /// A default RaycastHit has a null collider, so a hit is only meaningful when whoever
        /// builds this struct stored a real raycast result.
        /// </summary>
        public RaycastHit overObjectHit;

        public PlayerInputData(bool _skipPressed, bool _firePressed, bool _fire2Pressed, bool _jumpPressed, Vector2 _input, RaycastHit _overObjectHit)
        {
            skipPressed = _skipPressed;
            firePressed = _firePressed;
            fire2Pressed = _fire2Pressed;
            jumpPressed = _jumpPressed;
            input = _input;
            overObjectHit = _overObjectHit;
        }
    }

    /// <summary>
    /// None of the properties validate or link their values, so setting TargetConfirmed does not
    /// clear Targeting or TargetStarted. Callers must keep these flags consistent themselves.
    /// </summary>
    public struct CustomInput
    {
        private Vector3 moveDirection;
        private Vector3 directionInputConfirmedPending;
        private bool targetCanceled;
        private bool targetStarted;
        private bool targetConfirmed;
        private bool targeting;
        private bool showMarks;
        private bool walkConfirmed;
        private bool mouseIsAktive;
        private bool skipp;

        private Vector2 scrollSelection;
        private float mouseDelta;
        private Vector3 mouseAimDirection;
        private Vector3 mouseWorldPosition;
        private Vector3 keyboardAimAxis;
        private int slotSelection;
        
        /// <summary>
        /// The fields interact, scheme and mouseScreenPos are public and have no property wrappers,
        /// unlike the rest of the struct.
        /// </summary>
        public bool interact;

        /// <summary>
        /// Left unset, scheme is InputScheme.MouseAndKeyboard, because that is the first enum
        /// member and has the value 0.
        /// </summary>
        public InputScheme scheme;
        public Vector2 mouseScreenPos;

        public Vector3 MoveDirection
        {
            get { return moveDirection; }
            set { moveDirection = value; }
        }

        public bool Skipp
        {
            get { return skipp; }
            set { skipp = value; }
        }

        public Vector2 ScrollSelection
        {
            get { return scrollSelection; }
            set { scrollSelection = value; }
        }

        public float MouseDelta
        {
            get { return mouseDelta; }
            set { mouseDelta = value; }
        }

        public Vector3 MouseAimDirection
        {
            get { return mouseAimDirection; }
            set { mouseAimDirection = value; }
        }

        public Vector3 DirectionInputConfirmedPending
        {
            get { return directionInputConfirmedPending; }
            set { directionInputConfirmedPending = value; }
        
        }

        public bool TargetCanceled
        {
            get { return targetCanceled; }
            set { targetCanceled = value; }
        }

        public bool TargetStarted
        {
            get { return targetStarted; }
            set { targetStarted = value; }
        }

        public bool TargetConfirmed
        {
            get { return targetConfirmed; }
            set { targetConfirmed = value; }
        }

        public bool Targeting {
            get { return targeting; }
            set { targeting = value; }
        }

        public Vector3 MouseWorldPosition {
            get { return mouseWorldPosition; }
            set { mouseWorldPosition = value; }
        }

        public bool ShowMarks {
            get { return showMarks; }
            set { showMarks = value; }
        }

        public Vector3 KeyboardAimAxis {
            get { return keyboardAimAxis; }
            set { keyboardAimAxis = value; }
        }

        public bool WalkConfirmed {
            get { return walkConfirmed; }
            set { walkConfirmed = value; }
        }

        public bool MouseIsAktive {
            get { return mouseIsAktive; }
            set { mouseIsAktive = value; }
        }

        /// <summary>
        /// Any int is accepted here, including negative values or values past the last slot, since
        /// nothing clamps it.
        /// </summary>
        public int SlotSelection {
            get { return slotSelection; }
            set { slotSelection = value; }
        }
    }

   
}
