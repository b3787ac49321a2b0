// Stand-in for the Unity Input System package (UnityEngine.InputSystem), not the package: no devices are read; the host builds callback contexts and may plug in a gamepad.
namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Where an action is in its press.
    /// </summary>
    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled
    }

    /// <summary>
    /// An input action; only its callback context is used.
    /// </summary>
    public class InputAction
    {
        /// <summary>
        /// What a callback receives: the phase and the action's value.
        /// </summary>
        public struct CallbackContext
        {
            private readonly object value;

            /// <summary>Stand-in constructor for the host: the phase and the value ReadValue returns.</summary>
            public CallbackContext(InputActionPhase phase, object value = null)
            {
                this.phase = phase;
                this.value = value;
            }

            public InputActionPhase phase { get; }

            /// <summary>The value as TValue; default when the context carries none.</summary>
            public TValue ReadValue<TValue>() where TValue : struct
            {
                return value == null ? default(TValue) : (TValue)value;
            }
        }
    }

    /// <summary>
    /// A gamepad; current is the one plugged in (null unless the host sets it), and rumble speeds
    /// are recorded.
    /// </summary>
    public class Gamepad
    {
        /// <summary>Settable in the stand-in so the host can plug a gamepad in or out.</summary>
        public static Gamepad current { get; set; }

        /// <summary>Stand-in readback: the last low-frequency motor speed.</summary>
        public float lowFrequency { get; private set; }

        /// <summary>Stand-in readback: the last high-frequency motor speed.</summary>
        public float highFrequency { get; private set; }

        public void SetMotorSpeeds(float lowFrequency, float highFrequency)
        {
            this.lowFrequency = lowFrequency;
            this.highFrequency = highFrequency;
        }
    }
}
