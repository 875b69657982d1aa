// Stand-in for the InControl gamepad package: the caller (the start) plugs pads in and out and
// sets their control values once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace InControl
{
    public enum InputControlType
    {
        Action1, Action2, Action3, Action4, RightBumper, LeftStickLeft, LeftStickRight, LeftStickUp, LeftStickDown
    }

    public class InputDevice
    {
        public float rumble;
        public Dictionary<InputControlType, float> controls = new Dictionary<InputControlType, float> ();
        private Dictionary<InputControlType, float> lastControls = new Dictionary<InputControlType, float> ();

        /// <summary>
        /// Vibrate only records the intensity in rumble here; InControl passes it on to the
        /// device's motors.
        /// </summary>
        public void Vibrate (float intensity) => rumble = intensity;
        public void StopVibration () => rumble = 0;

        // Every control starts a frame at rest.
        public void NextFrame ()
        {
            lastControls = controls;
            controls = new Dictionary<InputControlType, float> ();
        }

        internal float Read (InputControlType control, bool last) => (last ? lastControls : controls).GetValueOrDefault (control);
    }

    public class PlayerAction
    {
        internal PlayerActionSet owner;
        private readonly List<InputControlType> bindings = new List<InputControlType> ();

        public void AddDefaultBinding (InputControlType control) => bindings.Add (control);

        private float Read (bool last) => bindings.Select (b => owner.Device.Read (b, last)).DefaultIfEmpty ().Max ();

        public float Value => Read (false);
        public bool IsPressed => Value > 0;
        public bool WasPressed => IsPressed && Read (true) == 0;
        public bool WasReleased => !IsPressed && Read (true) > 0;
    }

    public class PlayerTwoAxisAction
    {
        internal PlayerAction left, right, down, up;

        public Vector2 Value => new Vector2 (right.Value - left.Value, up.Value - down.Value);
    }

    public class PlayerActionSet
    {
        public InputDevice Device;

        /// <summary>
        /// The name is dropped in this stub, unlike InControl, which keeps it as the action's Name.
        /// </summary>
        protected PlayerAction CreatePlayerAction (string name) => new PlayerAction { owner = this };

        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction (PlayerAction left, PlayerAction right, PlayerAction down, PlayerAction up)
        {
            return new PlayerTwoAxisAction { left = left, right = right, down = down, up = up };
        }
    }

    public static class InputManager
    {
        public static event Action<InputDevice> OnDeviceAttached, OnDeviceDetached;

        public static void AttachDevice (InputDevice device) => OnDeviceAttached?.Invoke (device);
        public static void DetachDevice (InputDevice device) => OnDeviceDetached?.Invoke (device);
    }
}
