/*
 * Host plays the engine's part for a console run. Start registers eight scene builders by build
 * index, loads one and steps two frames. Execute turns each typed line into button clicks,
 * selections, bound input actions or frame stepping. Run advances EngineLoop and prints a header
 * whenever the active scene's index changes, and Show prints what the loaded scene currently
 * holds. Press reads the bindings table that scene builders fill. The helpers from Set down let
 * those builders create objects and fill private fields by reflection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Does the engine's part: registers the scenes, steps the frames and turns typed commands into
    /// the player's input, printing what the player would see.
    /// </summary>
    public static class Host
    {
        /// <summary>Input actions of the loaded scene, bound to the methods that handle them.</summary>
        public static readonly Dictionary<string, Action<InputAction.CallbackContext>> bindings =
            new Dictionary<string, Action<InputAction.CallbackContext>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Build index last announced by Run; -1 so the first scene seen at index 0 or above always
        /// gets a header.
        /// </summary>
        private static int shownScene = -1;
        /// <summary>
        /// Guards the AudioSource.played subscription so a second Start does not add another
        /// printer and print every sound twice.
        /// </summary>
        private static bool hooked;

        public static void Start(int scene)
        {
            EngineLoop.Reset();
            // Cleared along with the loop reset so a repeated Start announces its scene again even
            // when it is the same index.
            shownScene = -1;
            SceneManager.AddScene(0, "Lineup", Scenes.Lineup);
            SceneManager.AddScene(1, "Intro", Scenes.Intro);
            SceneManager.AddScene(2, "Home", Scenes.Home);
            SceneManager.AddScene(3, "Store", Scenes.Store);
            SceneManager.AddScene(4, "Storm", Scenes.Storm);
            SceneManager.AddScene(5, "Old age", Scenes.OldAge);
            SceneManager.AddScene(6, "Farewell", Scenes.Farewell);
            SceneManager.AddScene(7, "Final", Scenes.Final);
            if (!hooked)
            {
                hooked = true;
                AudioSource.played += (source, clip) => Console.WriteLine("sound: " + source.name + " plays " + clip.name);
            }
            SceneManager.LoadScene(scene);
            // Two frames are stepped right after loading, as the scene command also does, so the
            // new scene's header is printed before the first command is read.
            Run(2 * EngineLoop.FrameSeconds);
        }

        /// <summary>Steps the frames, announcing a newly loaded scene.</summary>
        public static void Run(float seconds)
        {
            // The frame count is the ceiling of seconds over the frame length, with a small
            // epsilon so float error cannot add a frame, and never below one. With a frame length
            // of 0.02, 0.1 s may divide to 5.0000001; without the epsilon that would step 6
            // frames, with it 5. Zero or negative seconds still step one frame.
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / EngineLoop.FrameSeconds - 0.0001));
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Step();
                Scene scene = SceneManager.GetActiveScene();
                // Only a change of index prints, so reloading the scene already shown prints no
                // new header.
                if (scene.buildIndex != shownScene)
                {
                    shownScene = scene.buildIndex;
                    Console.WriteLine("== Scene " + scene.buildIndex + ": " + scene.name + " ==");
                }
            }
        }

        /// <summary>Runs one typed command.</summary>
        public static void Execute(string line)
        {
            // Splits into at most two parts, the command word and everything after it. Blank lines
            // and lines whose first word starts with # are skipped.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            string argument = words.Length > 1 ? words[1].Trim() : "";
            // Parsed for every command. Bad words give null and an empty argument gives an empty
            // array, so the numeric guards below fall through to the usage line. For example,
            // "move 1 0 2" gives [1, 0, 2], while "move 1 x 2" gives null.
            float[] numbers = Numbers(argument);
            switch (words[0].ToLowerInvariant())
            {
                case "click":
                    Click(argument);
                    break;
                case "select":
                    // A missing name prints a notice in Named, and a frame is still stepped.
                    Selectable selectable = Named(argument)?.GetComponent<Selectable>();
                    if (selectable != null)
                    {
                        selectable.Select();
                    }
                    Run(EngineLoop.FrameSeconds);
                    break;
                case "press":
                    // Only a Started phase is sent, with no Canceled after it, so a press is a
                    // single start event.
                    Press(argument, InputActionPhase.Started, null);
                    Run(EngineLoop.FrameSeconds);
                    break;
                case "move" when numbers?.Length >= 3:
                    // The move vector is held for the given seconds of frames, then cancelled with
                    // zero. For example, "move 0 1 0.5" holds (0, 1) for 0.5 s.
                    Press("Move", InputActionPhase.Started, new Vector2(numbers[0], numbers[1]));
                    Run(numbers[2]);
                    Press("Move", InputActionPhase.Canceled, Vector2.zero);
                    break;
                case "wait" when numbers?.Length >= 1:
                    Run(numbers[0]);
                    break;
                case "show":
                    Show();
                    break;
                case "scene" when numbers?.Length >= 1:
                    // The cast truncates, so "scene 2.7" loads scene 2.
                    SceneManager.LoadScene((int)numbers[0]);
                    Run(2 * EngineLoop.FrameSeconds);
                    break;
                default:
                    Console.WriteLine("commands: click NAME | select NAME | press ACTION | move X Y SECONDS | wait SECONDS | show | scene N");
                    break;
            }
        }

        /// <summary>The numbers typed after a command, or null when one of its words is not a number.</summary>
        private static float[] Numbers(string text)
        {
            string[] words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float[] numbers = new float[words.Length];
            for (int i = 0; i < words.Length; i++)
            {
                // Invariant culture makes "0.5" parse on any machine locale; the out argument
                // writes straight into the array slot.
                if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]))
                {
                    return null;
                }
            }
            return numbers;
        }

        private static GameObject Named(string name)
        {
            GameObject found = GameObject.Find(name);
            if (found == null)
            {
                Console.WriteLine("no active object named " + name);
            }
            return found;
        }

        private static void Press(string action, InputActionPhase phase, object value)
        {
            // Submit never goes through bindings: it clicks whichever Button the event system has
            // selected, and does nothing when nothing is selected or the selection has no Button.
            if (action.Equals("Submit", StringComparison.OrdinalIgnoreCase))
            {
                GameObject selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
                Button button = selected == null ? null : selected.GetComponent<Button>();
                if (button != null)
                {
                    button.onClick.Invoke();
                }
            }
            else if (bindings.TryGetValue(action, out Action<InputAction.CallbackContext> handler))
            {
                // Every bound handler gets a context built from the given phase and value only.
                handler(new InputAction.CallbackContext(phase, value));
            }
            else
            {
                Console.WriteLine("this scene binds no action " + action);
            }
        }

        /// <summary>
        /// A mouse click: a UI button runs its onClick; in a first-person scene the player faces the
        /// object and presses Interact; otherwise the object gets OnMouseUp.
        /// </summary>
        private static void Click(string name)
        {
            GameObject target = Named(name);
            if (target == null)
            {
                return;
            }
            Button button = target.GetComponent<Button>();
            PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();
            // A Button counts as UI only on a RectTransform, so a world object carrying a Button
            // falls through. With a player in the scene, the player is turned toward the target
            // and sends Interact. Without one, the object gets OnMouseUp.
            if (button != null && target.transform is RectTransform)
            {
                button.onClick.Invoke();
            }
            else if (player != null)
            {
                Face(player, target);
                Press("Interact", InputActionPhase.Started, null);
            }
            else
            {
                target.SendMessage("OnMouseUp");
            }
            Run(EngineLoop.FrameSeconds);
        }

        private static void Face(PlayerController player, GameObject target)
        {
            // The body turns in yaw only and the camera in pitch only, so the body stays upright.
            Transform eye = player.GetComponentInChildren<Camera>().transform;
            // Aims at the centre of the first enabled solid collider, falling back to the object's
            // origin.
            Collider collider = target.GetComponentsInChildren<Collider>().FirstOrDefault(c => c.enabled && !c.isTrigger);
            Vector3 point = collider != null ? collider.transform.TransformPoint(Center(collider)) : target.transform.position;
            Vector3 flat = point - player.transform.position;
            flat.y = 0;
            // A point straight above or below the player gives a zero direction with no heading,
            // so the body's rotation is left alone.
            if (flat != Vector3.zero)
            {
                player.transform.rotation = Quaternion.LookRotation(flat);
            }
            Vector3 toPoint = point - eye.position;
            // Pitch is the negated elevation angle, because a positive X rotation tilts the view
            // down. A point 1 m above the eye and 1 m away horizontally gives atan2(1, 1) = 45°,
            // so pitch is -45.
            float pitch = -Mathf.Atan2(toPoint.y, new Vector2(toPoint.x, toPoint.z).magnitude) * Mathf.Rad2Deg;
            eye.localRotation = Quaternion.Euler(pitch, 0, 0);
            // Copies the angle into the movement component's own pitch field so it matches the
            // camera rotation set just above.
            Set(player.movementControl, "pitch", pitch);
        }

        private static Vector3 Center(Collider collider)
        {
            // Only sphere and box centres are read; any other collider aims at its local origin.
            if (collider is SphereCollider sphere)
            {
                return sphere.center;
            }
            return collider is BoxCollider box ? box.center : Vector3.zero;
        }

        /// <summary>Prints what the player would see.</summary>
        public static void Show()
        {
            Scene scene = SceneManager.GetActiveScene();
            Console.WriteLine("Scene " + scene.buildIndex + " (" + scene.name + ") at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                // Skips empty texts, root-level texts, texts under Key-tagged objects (printed
                // together as the keyboard) and toggle labels (printed as tasks). Newlines and
                // tabs are escaped so each text stays on one line.
                if (text.text != "" && text.transform.parent != null && text.transform.parent.tag != "Key" && text.GetComponentInParent<Toggle>() == null)
                {
                    Console.WriteLine("  text " + text.name + ": " + text.text.Replace("\n", "\\n").Replace("\t", "\\t"));
                }
            }
            // Keys are joined in the order the tag search returns them; each Key object must have
            // a Text child.
            string keys = string.Join(" ", GameObject.FindGameObjectsWithTag("Key").Select(k => k.GetComponentInChildren<Text>().text));
            if (keys != "")
            {
                Console.WriteLine("  keyboard: " + keys);
            }
            foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.sprite != null && i.color.a >= 0.005f))
            {
                // Alpha is printed as a rounded percent, so 0.5 prints as 50%. Nearly invisible
                // images below 0.005 are filtered out above.
                Console.WriteLine("  image " + image.name + ": " + image.sprite.name + " " + (image.color.a * 100).ToString("0", CultureInfo.InvariantCulture) + "%");
            }
            foreach (VHSPostProcessEffect vhs in UnityEngine.Object.FindObjectsOfType<VHSPostProcessEffect>().Where(v => v.enabled))
            {
                Console.WriteLine("  VHS effect on");
            }
            foreach (TMP_Text text in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
            {
                Console.WriteLine("  text " + text.name + ": " + text.text);
            }
            foreach (TaskList list in UnityEngine.Object.FindObjectsOfType<TaskList>())
            {
                foreach (GameObject toggle in list.taskToggles.Where(t => t.activeInHierarchy))
                {
                    // The label is read from the toggle's second child, matching TaskRow's check
                    // mark then label order. Toggles inactive in the hierarchy, such as a hidden
                    // final task, are not printed.
                    Console.WriteLine("  task [" + (toggle.GetComponent<Toggle>().isOn ? "x" : " ") + "] " + toggle.name + ": " + toggle.transform.GetChild(1).GetComponent<Text>().text);
                }
            }
            if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null)
            {
                Console.WriteLine("  selected: " + EventSystem.current.currentSelectedGameObject.name);
            }
            foreach (BuddyMovement dog in UnityEngine.Object.FindObjectsOfType<BuddyMovement>().Where(d => d.GetComponentInParent<BuddyController>() != null))
            {
                // The heart is looked up among the children of the controller above the moving
                // body.
                BuddyHeartBeat heart = dog.GetComponentInParent<BuddyController>().GetComponentInChildren<BuddyHeartBeat>();
                Console.WriteLine("  dog " + dog.name + ": " + Pose(dog.buddyAnimator) + " at " + Flat(dog.transform.position) + ", heart " + heart.heartRate.ToString("0", CultureInfo.InvariantCulture) + " bpm");
            }
            foreach (Buddy dog in UnityEngine.Object.FindObjectsOfType<Buddy>())
            {
                bool outlined = dog.GetComponentsInChildren<cakeslice.Outline>().Any(o => o.enabled);
                Console.WriteLine("  dog " + dog.name + ": " + Pose(dog.GetComponent<Animator>()) + " at " + Flat(dog.transform.position)
                    + ", skin " + dog.buddyMesh.sharedMaterial.name + ", collar " + dog.collarMesh.sharedMaterial.name + (outlined ? ", outlined" : ""));
            }
            foreach (ConfettiControl party in UnityEngine.Object.FindObjectsOfType<ConfettiControl>().Where(c => c.Confetti.activeInHierarchy))
            {
                Console.WriteLine("  confetti falling");
            }
            foreach (PlayerController player in UnityEngine.Object.FindObjectsOfType<PlayerController>())
            {
                Console.WriteLine("  player at " + Flat(player.transform.position) + (player.treat.activeSelf ? ", showing a treat" : ""));
            }
            foreach (Lightswitch lightSwitch in UnityEngine.Object.FindObjectsOfType<Lightswitch>())
            {
                // The lights count as on only when every listed light is active; an empty list
                // also prints on.
                Console.WriteLine("  " + lightSwitch.name + ": lights " + (lightSwitch.lights.All(l => l.activeSelf) ? "on" : "off"));
            }
            foreach (Curtain curtain in UnityEngine.Object.FindObjectsOfType<Curtain>())
            {
                Console.WriteLine("  " + curtain.name + (curtain.isOpen() ? ": open" : ": closed"));
            }
            foreach (Drawer drawer in UnityEngine.Object.FindObjectsOfType<Drawer>())
            {
                Console.WriteLine("  " + drawer.name + " at " + Flat(drawer.transform.position));
            }
            foreach (ScreenFader fader in UnityEngine.Object.FindObjectsOfType<ScreenFader>())
            {
                Console.WriteLine("  screen black " + (fader.GetComponent<Image>().color.a * 100).ToString("0", CultureInfo.InvariantCulture) + "%");
            }
        }

        /// <summary>
        /// Joins every listed animator bool that is true, so sit and play both set prints "sit
        /// play"; when none is true, the pose is idle.
        /// </summary>
        private static string Pose(Animator animator)
        {
            string[] poses = { "walk", "sit", "stand", "scared", "lying", "play" };
            string pose = string.Join(" ", poses.Where(animator.GetBool));
            return pose == "" ? "idle" : pose;
        }

        private static string Flat(Vector3 v)
        {
            // Prints x and z to one decimal and drops the height.
            return "(" + v.x.ToString("0.0", CultureInfo.InvariantCulture) + ", " + v.z.ToString("0.0", CultureInfo.InvariantCulture) + ")";
        }

        /// <summary>Sets a field or property by name, private or public, as a scene file would.</summary>
        public static void Set(object target, string member, object value)
        {
            // Walks from the runtime type up through each base type with DeclaredOnly, so private
            // members declared on base classes are found too. At each level a field wins over a
            // property, and the first match ends the search. The value is passed as given, so a
            // value of the wrong type fails in SetValue.
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo field = type.GetField(member, flags);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
                PropertyInfo property = type.GetProperty(member, flags);
                if (property != null)
                {
                    property.SetValue(target, value);
                    return;
                }
            }
            // Reached only when no class in the chain declares the name.
            throw new MissingMemberException(target.GetType().Name, member);
        }

        /// <summary>Adds a component and sets its fields, given as name, value pairs.</summary>
        public static T Add<T>(GameObject gameObject, params object[] fields) where T : Component
        {
            T component = gameObject.AddComponent<T>();
            // Pairs are applied in order, so a later pair for the same name overwrites an earlier
            // one.
            for (int i = 0; i < fields.Length; i += 2)
            {
                Set(component, (string)fields[i], fields[i + 1]);
            }
            return component;
        }

        /// <summary>A new object at a local position under a parent.</summary>
        public static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0)
        {
            GameObject made = new GameObject(name);
            // worldPositionStays is false so the coordinates below are local to the parent; a null
            // parent leaves the object at the root.
            made.transform.SetParent(parent, false);
            made.transform.localPosition = new Vector3(x, y, z);
            return made;
        }

        /// <summary>A UI element under a parent.</summary>
        public static GameObject Ui(string name, Transform parent)
        {
            // The RectTransform is requested at creation so the object is laid out as UI from the
            // start.
            GameObject made = new GameObject(name, typeof(RectTransform));
            made.transform.SetParent(parent, false);
            return made;
        }

        public static Text Label(string name, Transform parent, string text)
        {
            Text label = Ui(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        public static Button UiButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
        {
            Button button = Ui(name, parent).AddComponent<Button>();
            // The label's text is the button's name, the same name that click and select look up.
            Label("Label", button.transform, name);
            button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>A named placeholder sound of the given length.</summary>
        public static AudioClip Clip(string name, float seconds = 1f)
        {
            // One mono channel at 44100 Hz, not streamed, so 1.5 s gives 66150 samples.
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }

        public static Material Mat(string name, Color color)
        {
            Material material = new Material(Shader.Find("Standard"));
            material.name = name;
            material.color = color;
            return material;
        }

        /// <summary>A blank placeholder sprite of the given size in pixels.</summary>
        public static Sprite Art(string name, int width = 100, int height = 100)
        {
            // The sprite spans the whole new texture with its pivot at the centre.
            Sprite sprite = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }
    }
}
