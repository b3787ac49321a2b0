using cakeslice;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VikingCrew.Tools;
using VikingCrew.Tools.UI;
using static Example.Host;

namespace Example
{
    /// <summary>
    /// The pieces several scenes share, built as the game's prefabs would be.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>The event system and the speech bubble manager every scene has.</summary>
        public static void Common()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            GameObject bubbles = new GameObject("SpeechBubbleManager");
            Add<SpeechBubbleManager>(bubbles, "audioSource", bubbles.AddComponent<AudioSource>(), "blip", Clip("blip", 0.1f));
        }

        /// <summary>A screen canvas with the heart icon and the black full-screen fader.</summary>
        public static GameObject Hud(out Image heart, out ScreenFader fader)
        {
            GameObject hud = new GameObject("HUD", typeof(RectTransform));
            heart = Ui("Heart", hud.transform).AddComponent<Image>();
            GameObject black = Ui("Fader", hud.transform);
            black.AddComponent<Image>().color = new Color(0, 0, 0, 0);
            fader = black.AddComponent<ScreenFader>();
            return hud;
        }

        /// <summary>
        /// The first-person player: walks, looks, clicks through the reticle and shows a treat;
        /// LeftDialogue and RightDialogue anchor the player's and the other side's lines.
        /// </summary>
        public static PlayerController Player(float x, float z, Transform hud)
        {
            GameObject body = Make("Player", null, x, 0, z);
            body.AddComponent<CharacterController>();
            GameObject eye = Make("PlayerCamera", body.transform, 0, 1.6f, 0);
            eye.AddComponent<Camera>();
            eye.tag = "MainCamera";
            GameObject hand = Make("Hand", eye.transform, 0.3f, -0.3f, 0.5f);
            GameObject treat = Make("Treat", hand.transform);
            treat.SetActive(false);
            GameObject throwPoint = Make("ThrowPoint", eye.transform, 0, 0, 0.8f);
            Make("InFrontOfPlayer", body.transform, 0, 0, 1.5f);
            Make("LeftDialogue", eye.transform, -0.6f, 0.2f, 1.5f);
            Make("RightDialogue", eye.transform, 0.6f, 0.2f, 1.5f);
            Image reticle = Ui("Reticle", hud).AddComponent<Image>();
            PlayerMovement movement = Add<PlayerMovement>(body, "playerCamera", eye.transform);
            PlayerController player = Add<PlayerController>(body,
                "playerHand", hand.transform, "throwPoint", throwPoint.transform, "reticle", reticle,
                "treat", treat, "movementControl", movement, "playerCamera", eye.transform, "reach", 4f);
            body.AddComponent<AudioSource>();
            Add<FootSteps>(body, "stepSounds", new[] { Clip("player step") });
            bindings.Clear();
            bindings["Move"] = movement.Move;
            bindings["Look"] = movement.Look;
            bindings["Interact"] = player.Interact;
            bindings["Treat"] = player.Treat;
            return player;
        }

        /// <summary>
        /// The chosen dog: a BuddyController above its BuddyMovement body with agent, animator,
        /// audio, phrases, footsteps, heart, eyes, skin, collar and mouth. Extra fields of the
        /// controller are given as name, value pairs.
        /// </summary>
        public static BuddyController Dog(float x, float z, PlayerController player, Image heartIcon, GameObject taskList, params object[] fields)
        {
            GameObject root = new GameObject("Buddy");
            GameObject body = Make("Dog", root.transform, x, 0, z);
            BoxCollider box = body.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 0.4f, 0);
            box.size = new Vector3(0.6f, 0.8f, 1f);
            NavMeshAgent agent = body.AddComponent<NavMeshAgent>();
            Animator animator = body.AddComponent<Animator>();
            body.AddComponent<AudioSource>();
            GameObject mesh = Make(PersistentInfo.buddyName ?? "Buddy", body.transform, 0, 0.5f, 0);
            mesh.AddComponent<SkinnedMeshRenderer>().material = Mat("Blue Skin", new Color(0.3f, 0.5f, 0.9f));
            GameObject collar = Make("Collar", body.transform, 0, 0.7f, 0.3f);
            collar.AddComponent<MeshRenderer>().material = Mat("Red Collar", Color.red);
            GameObject mouth = Make("Mouth", body.transform, 0, 0.5f, 0.5f);
            Animator eyeLeft = Make("EyeLeft", mesh.transform).AddComponent<Animator>();
            Animator eyeRight = Make("EyeRight", mesh.transform).AddComponent<Animator>();
            BuddyMovement movement = Add<BuddyMovement>(body, "buddyAnimator", animator);
            Add<SayRandomPhrase>(body, "phrases", new[] { "Woof!", "Arf arf!", "*wags tail*" });
            Add<FootSteps>(body, "stepSounds", new[] { Clip("paw step") });
            Add<BuddyEyes>(body, "eyeLeft", eyeLeft, "eyeRight", eyeRight);
            Add<BuddyHeartBeat>(body, "player", player == null ? null : player.gameObject, "heartUI", heartIcon.gameObject,
                "bigHeart", Art("big heart", 60, 60), "littleHeart", Art("little heart", 40, 40));
            BuddyController controller = Add<BuddyController>(root,
                "movementControl", movement, "agent", agent, "buddyMouth", mouth, "buddyMesh", mesh, "collarMesh", collar,
                "player", player == null ? null : player.gameObject,
                "inFrontOfPlayer", player == null ? null : player.transform.Find("InFrontOfPlayer").gameObject,
                "treat", player == null ? null : player.treat, "taskList", taskList,
                "walkSpeed", 3f, "wanderRadius", 4f, "wanderMinTime", 3f, "wanderMaxTime", 8f, "attentionSpan", 20f,
                "eatMessage", "*munch munch*");
            foreach (string sound in new[] { "cough", "excited", "chase", "return", "sad", "eat", "drop", "treat", "pet", "favorite" })
            {
                Set(controller, sound + "Sound", Clip(sound));
            }
            for (int i = 0; i < fields.Length; i += 2)
            {
                Set(controller, (string)fields[i], fields[i + 1]);
            }
            return controller;
        }

        /// <summary>
        /// The dog's ball, with a hidden child for each toy the store offers.
        /// </summary>
        public static ToyBall Ball(float x, float z, BuddyController dog, GameObject taskList)
        {
            GameObject ball = Make("Ball", null, x, 0.125f, z);
            ball.AddComponent<Rigidbody>();
            ball.AddComponent<SphereCollider>().radius = 0.1f;
            ball.AddComponent<MeshRenderer>().material = Mat("Tennis Ball", Color.yellow);
            ball.AddComponent<Outline>();
            ball.AddComponent<AudioSource>();
            foreach (string toyName in new[] { "Octopus Toy", "Rope Toy", "Squeaky Bone" })
            {
                GameObject toy = Make(toyName, ball.transform);
                toy.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                toy.AddComponent<MeshRenderer>().material = Mat(toyName, new Color(0.8f, 0.3f, 0.8f));
                toy.AddComponent<MeshCollider>().enabled = false;
                toy.AddComponent<Outline>().enabled = false;
                toy.SetActive(false);
            }
            return Add<ToyBall>(ball, "buddy", dog, "taskList", taskList, "spawnPoint", Make("Ball Spawn", null, x, 0.5f, z),
                "buddyFavorite", "fetch", "bounceSound", Clip("bounce", 0.2f), "grabSound", Clip("grab", 0.2f),
                "noticeSound", Clip("notice"), "blehSound", Clip("bleh"), "favoriteSound", Clip("favorite"), "chaseSound", Clip("chase"));
        }

        /// <summary>
        /// A task list whose toggles are rows, each with a check mark and its label as second child;
        /// each entry is "Name" or "Name|Label text".
        /// </summary>
        public static TaskList Tasks(Transform hud, params string[] names)
        {
            GameObject panel = Ui("TaskList", hud);
            GameObject[] toggles = new GameObject[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                toggles[i] = TaskRow(panel.transform, names[i]);
            }
            return Add<TaskList>(panel, "taskToggles", toggles);
        }

        /// <summary>
        /// One row of a task list, "Name" or "Name|Label text": a row holding the toggle, whose
        /// children are its check mark and its label. Returns the toggle's object.
        /// </summary>
        public static GameObject TaskRow(Transform panel, string entry)
        {
            string[] parts = entry.Split('|');
            GameObject row = Ui(parts[0] + " Row", panel);
            GameObject toggle = Ui(parts[0], row.transform);
            toggle.AddComponent<Toggle>();
            Ui("Checkmark", toggle.transform).AddComponent<Image>();
            Label("Label", toggle.transform, parts[parts.Length - 1]);
            return toggle;
        }
    }
}
