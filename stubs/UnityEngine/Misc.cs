// Stand-in for the Unity engine (UnityEngine), not the engine: cursor, application, terrain and the inspector attributes, each keeping its state.
using System;

namespace UnityEngine
{
    /// <summary>
    /// How the cursor is held.
    /// </summary>
    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    /// <summary>
    /// The mouse cursor's lock mode and visibility.
    /// </summary>
    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; } = CursorLockMode.None;
        public static bool visible { get; set; } = true;
    }

    /// <summary>
    /// The running application; Quit only records that it was asked for.
    /// </summary>
    public static class Application
    {
        /// <summary>Stand-in readback: true once Quit has been called.</summary>
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
            Console.WriteLine("Application.Quit");
        }
    }

    /// <summary>
    /// A terrain; nothing but its presence in the scene.
    /// </summary>
    public class Terrain : Behaviour
    {
    }

    /// <summary>
    /// Marks a private field as set in the inspector (here: by the host or a test).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Shows a string field as a multi-line box in the inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
    }
}
