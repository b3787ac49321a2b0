using System.Collections.Generic;
using cakeslice;
using UnityEngine;
using UnityEngine.UI;
using static Example.Host;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Home: the player stands at the origin looking along +z; the dog comes to sit in front of
        /// them. Within reach around the player: the ball (front left), the food bowl (front right),
        /// the couch (further front left), the leash (left wall), the light switch (right wall), the
        /// curtains (behind, left) and the drawer (behind, right). The welcome unlocks the bowl and
        /// starts a hint timer; walking back into the hallway passes another hint. The task list
        /// holds Pet, Fetch, Feed, Treat and Walk; all ticked wakes the couch, which goes on to the
        /// next scene; the treat wakes the praise.
        /// </summary>
        public static void Home()
        {
            Prefabs.Common();
            GameObject hud = Prefabs.Hud(out Image heart, out ScreenFader fader);
            PlayerController player = Prefabs.Player(0, 0, hud.transform);
            GameObject left = player.transform.Find("PlayerCamera/LeftDialogue").gameObject;

            TaskList tasks = Prefabs.Tasks(hud.transform, "Pet|Pet <NAME>", "Fetch|Play fetch with <NAME>",
                "Feed|Feed <NAME>", "Treat|Give <NAME> a treat", "Walk|Take <NAME> for a walk");
            GameObject finalTask = Prefabs.TaskRow(tasks.transform, "Rest|Relax on the couch");
            finalTask.SetActive(false);
            GameObject secondaryTask = Prefabs.TaskRow(tasks.transform, "Spoil|Bonus: spoil your buddy");
            Add<ColorSwap>(tasks.gameObject, "targetImage", tasks.gameObject.AddComponent<Image>(),
                "greenImage", Art("green notepad"), "purpleImage", Art("purple notepad"), "yellowImage", Art("yellow notepad"));
            GameObject sun = Make("Sun", null, 0, 10, 0);
            sun.transform.rotation = Quaternion.Euler(50, -30, 0);

            BuddyController dog = Prefabs.Dog(2, 5, player, heart, tasks.gameObject,
                "runToPlayerAtStart", true, "attentionSpan", 60f);
            GameObject dogMesh = dog.buddyMesh;

            Prefabs.Ball(-0.8f, 2f, dog, tasks.gameObject);

            // The food bowl stays locked until the welcome is over and its arrow shows.
            GameObject bowlArrow = Make("Bowl Arrow", null, 1.4f, 0.6f, 2.4f);
            bowlArrow.SetActive(false);
            GameObject bowl = Make("Food Bowl", null, 1.4f, 0.075f, 2.4f);
            bowl.transform.localScale = new Vector3(0.4f, 0.15f, 0.4f);
            bowl.AddComponent<BoxCollider>();
            bowl.AddComponent<AudioSource>();
            bowl.AddComponent<Outline>();
            List<GameObject> bits = new List<GameObject>();
            for (int i = 0; i < 5; i++)
            {
                GameObject bit = Make("Kibble " + (i + 1), bowl.transform, -0.3f + 0.15f * i, 0.4f, 0);
                bit.SetActive(false);
                bits.Add(bit);
            }
            Add<FoodBowl>(bowl, "foodBits", bits, "eatPoint", Make("Eat Point", null, 1.4f, 0, 2.9f).transform,
                "fillDisabled", true, "disabledReason", "Let's get settled in first.", "enableTrigger", bowlArrow,
                "fillDialogue", "Dinner time, <NAME>!", "dialogueSpawner", left, "buddyFavorite", "eating",
                "unfinishedDialogue", "Not hungry enough to finish it?", "fillSound", Clip("kibble pour", 2f));

            // The leash goes for a walk under a black screen while its cut scene plays.
            GameObject walkScene = Ui("Walk CutScene", hud.transform);
            walkScene.AddComponent<AudioSource>();
            Image[] frames = { Ui("Walk In The Park", walkScene.transform).AddComponent<Image>(), Ui("Walk At Sunset", walkScene.transform).AddComponent<Image>() };
            frames[0].sprite = Art("park");
            frames[1].sprite = Art("sunset");
            frames[0].color = frames[1].color = Color.clear;
            CutScene walk = Add<CutScene>(walkScene, "frames", frames, "goToNextScene", false, "fadeBlack", false,
                "fadeOut", true, "crossFade", true, "defaultFadeTime", 1f, "waitTime", 1f);
            walk.enabled = false;
            GameObject leash = Make("Leash", null, -2.6f, 1.2f, 0.5f);
            leash.transform.localScale = new Vector3(0.1f, 0.4f, 0.1f);
            leash.AddComponent<BoxCollider>();
            leash.AddComponent<AudioSource>();
            leash.AddComponent<Outline>();
            Add<Leash>(leash, "screenFader", fader, "cutScene", walk, "returnPosition", Make("Front Door", null, -1, 0, 0.5f).transform,
                "taskList", tasks.gameObject, "buddy", dog, "failMessageBefore", "Want to go for a walk, <NAME>?",
                "failMessageAfter", "<NAME> is too tired for walks now...", "failSound", Clip("whimper"),
                "leashAudio", Clip("leash jingle"), "walkAudio", Clip("birdsong", 6f), "buddyFavorite", "walking");

            // The light switch drives the ceiling light and the lamp's glowing shade.
            GameObject ceilingLight = Make("Ceiling Light", null, 0, 3, 1.5f);
            GameObject lamp = Make("Lamp", null, 3, 0.8f, 3);
            Material shade = Mat("Lamp Shade", Color.white);
            shade.EnableKeyword("_EMISSION");
            lamp.AddComponent<MeshRenderer>().materials = new[] { Mat("Lamp Base", new Color(0.5f, 0.5f, 0.5f)), shade };
            GameObject lightSwitch = Make("Light Switch", null, 2.6f, 1.3f, 0.5f);
            lightSwitch.transform.localScale = new Vector3(0.05f, 0.15f, 0.1f);
            lightSwitch.AddComponent<BoxCollider>();
            lightSwitch.AddComponent<AudioSource>().clip = Clip("switch click", 0.2f);
            lightSwitch.AddComponent<Outline>().enabled = false;
            Add<Lightswitch>(lightSwitch, "lights", new[] { ceilingLight }, "lamp", lamp);

            // Two curtains on one window: a click closes both.
            GameObject window = Make("Window", null, -1.5f, 1.6f, -2.5f);
            foreach (float side in new[] { -1f, 1f })
            {
                GameObject curtain = Make(side < 0 ? "Curtain Left" : "Curtain Right", window.transform, 0.6f * side, 0, 0);
                curtain.transform.localScale = new Vector3(0.3f, 1.4f, 0.05f);
                curtain.AddComponent<BoxCollider>();
                Add<Curtain>(curtain, "xScale", 0.6f, "xPosition", 0.3f * side);
            }

            // The drawer slides out toward the room along its turned up axis.
            GameObject drawer = Make("Drawer", null, 2.2f, 0.7f, -1.85f);
            drawer.transform.rotation = Quaternion.Euler(-90, 0, 0);
            drawer.transform.localScale = new Vector3(0.8f, 0.5f, 0.2f);
            drawer.AddComponent<BoxCollider>();
            Add<Drawer>(drawer, "openAmount", 0.3f);

            // The couch wakes when every task is ticked and ends the day.
            GameObject couch = Make("Couch", null, -2.2f, 0, 2.8f);
            BoxCollider seat = couch.AddComponent<BoxCollider>();
            seat.center = new Vector3(0, 0.4f, 0);
            seat.size = new Vector3(2, 0.8f, 0.9f);
            couch.AddComponent<Outline>().enabled = false;
            GameObject sitPosition = Make("Couch Seat", null, -2.2f, 0.3f, 2.8f);
            sitPosition.transform.rotation = Quaternion.Euler(0, 180, 0);
            Add<Couch>(couch, "screenFader", fader, "sitPosition", sitPosition.transform, "buddySitPosition", Make("Dog Bed", null, -2.8f, 0, 1.8f),
                "buddy", dog, "dialogue", "What a day. Time to rest.").enabled = false;

            // The treat wakes the praise.
            GameObject praise = Make("Praise", null);
            Add<Dialogue>(praise, "leftDialogue", left, "rightDialogue", dogMesh, "leftStrings", new[] { "Who's a good dog? You are, <NAME>!" },
                "rightStrings", new[] { "*happy wiggle*" }, "enableAfter", new GameObject[0]).enabled = false;

            // Hints: one when the player walks back into the hallway, one on a timer after the welcome.
            GameObject hallway = Make("Hallway Hint", null, 0, 1, -4);
            hallway.AddComponent<SphereCollider>().isTrigger = true;
            Add<DialogueTrigger>(hallway, "dialogue", "<NAME> still needs a walk. The leash hangs by the door.", "dialogueSpawner", left,
                "requiredTasks", new[] { HomeTask(tasks, "Walk") });
            GameObject playHint = Make("Play Hint", null);
            Add<DialogueTrigger>(playHint, "dialogue", "<NAME> keeps looking at the ball...", "dialogueSpawner", left,
                "requiredTasks", new[] { HomeTask(tasks, "Fetch") }, "timerMode", true, "time", 20f);
            playHint.SetActive(false);

            GameObject welcome = Make("Welcome Dialogue", null);
            Add<Dialogue>(welcome, "leftDialogue", left, "rightDialogue", dogMesh, "leftStrings", new[] { "Welcome home, <NAME>!" },
                "rightStrings", new[] { "Woof!" }, "enableAfter", new[] { bowlArrow, playHint });

            Set(tasks, "finalTask", finalTask);
            Set(tasks, "finalObject", couch);
            Set(tasks, "secondaryFinalTask", secondaryTask);
            Set(tasks, "secondaryFinalObject", praise);
            Set(tasks, "passTime", true);
            Set(tasks, "sun", sun);

            // The pause menu over everything.
            GameObject menu = Ui("Menu", hud.transform);
            menu.AddComponent<Image>();
            PauseMenu pause = Add<PauseMenu>(hud, "menuPanel", menu);
            UiButton("Continue", menu.transform, pause.Continue);
            UiButton("Quit", menu.transform, pause.Quit);
            menu.SetActive(false);
            bindings["Pause"] = pause.TogglePause;
        }

        private static Toggle HomeTask(TaskList tasks, string name)
        {
            return System.Array.Find(tasks.taskToggles, t => t.name == name).GetComponent<Toggle>();
        }
    }
}
