/*
 * Gives every test a shared harness. The constructor resets static game state and sends Console
 * output into a buffer that Output reads; tests then drive the engine through Host; Dispose
 * restores the console and resets EngineLoop. Static state and the process-wide console are why
 * the assembly attribute turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Base of the tests: each starts from the game's defaults, plays commands through the example
    /// host as a player would, and reads what was printed.
    /// </summary>
    public abstract class Play : IDisposable
    {
        /// <summary>
        /// Saved so Dispose can put the real console back.
        /// </summary>
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter printed = new StringWriter();

        protected Play()
        {
            // These statics outlive a test, so each one is reset before any scene starts. A test
            // that needs other values sets them after this constructor has run and before Start.
            PersistentInfo.buddyName = null;
            PersistentInfo.buddyColor = null;
            PersistentInfo.buddyCollarColor = null;
            PersistentInfo.favoriteFood = "watermelon";
            PersistentInfo.favoriteActivity = "eating";
            PersistentInfo.temperament = "laid-back";
            PersistentInfo.toy = "Octopus Toy";
            PersistentInfo.paused = false;
            PersistentInfo.polaroidImage = null;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            AudioListener.pause = false;
            Gamepad.current = null;
            Application.quitRequested = false;
            // Everything written to Console from here on goes into printed.
            Console.SetOut(printed);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            EngineLoop.Reset();
        }

        /// <summary>Everything printed so far: bubbles, sounds, logs and scene changes.</summary>
        protected string Output
        {
            get { return printed.ToString(); }
        }

        protected static void Start(int scene, int seed = 1)
        {
            // Seeding before the scene loads makes random choices made during start-up repeat; the
            // seed defaults to 1.
            UnityEngine.Random.InitState(seed);
            Host.Start(scene);
        }

        protected static void Do(params string[] commands)
        {
            foreach (string command in commands)
            {
                Host.Execute(command);
            }
        }

        protected static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        protected static GameObject Named(string name)
        {
            return GameObject.Find(name);
        }

        protected static void NoErrors()
        {
            // Errors are compared as strings so a failure lists their text.
            Assert.Empty(EngineLoop.errors.Select(e => e.ToString()));
        }
    }
}
