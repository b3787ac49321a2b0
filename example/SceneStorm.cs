using cakeslice;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using static Example.Host;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// A stormy night: the dog hides scared in the corner while lightning flashes. Turning on
        /// the Lights and the TV and closing the Curtains, then showing a treat, brings it out;
        /// once it has taken the treat a short dialogue opens the couch, which goes on to the next
        /// scene.
        /// </summary>
        public static void Storm()
        {
            Prefabs.Common();
            GameObject hud = Prefabs.Hud(out Image heart, out ScreenFader fader);
            PlayerController player = Prefabs.Player(0, 0, hud.transform);
            // Built before the task list, so that "click Lights" finds the switch, not the task toggle
            // of the same name.
            Switch("Lights", -1.5f, 1.3f, 1.5f, new Vector3(0.2f, 0.3f, 0.1f), Make("Ceiling Light", null, 0, 2.5f, 2));
            Switch("TV", 0, 0.8f, 3, new Vector3(1, 0.6f, 0.1f), Make("TV Picture", null, 0, 0.8f, 2.95f));
            GameObject window = Make("Window", null, 1.4f, 1.5f, 2);
            Drape("Curtains", window.transform, -0.6f, -0.3f);
            Drape("Curtain Right", window.transform, 0.6f, 0.3f);
            TaskList tasks = Prefabs.Tasks(hud.transform, "Lights|Turn on the lights", "TV|Turn on the TV", "Curtains|Close the curtains");
            GameObject treatTask = Prefabs.TaskRow(tasks.transform, "Treat|Show a treat");
            GameObject treatRow = treatTask.transform.parent.gameObject;
            treatRow.SetActive(false);
            BuddyController dog = Prefabs.Dog(-2.5f, 3, player, heart, tasks.gameObject, "scared", true, "stopped", true,
                "eatMessage", "*nom* ...thanks. I feel better now.");


            GameObject lightning = Make("Lightning", null, 0, 5, 10);
            lightning.AddComponent<PlayableDirector>();
            lightning.AddComponent<AudioSource>().clip = Clip("thunder", 3);
            Add<LightningFlash>(lightning, "minFlashTime", 4f, "maxFlashTime", 9f, "minThunderDelay", 0.5f, "maxThunderDelay", 2f);

            GameObject couch = Make("Couch", null, 2.5f, 0.4f, 0);
            couch.AddComponent<BoxCollider>().size = new Vector3(1, 0.8f, 2);
            couch.AddComponent<Outline>();
            Add<Couch>(couch, "screenFader", fader, "sitPosition", Make("Couch Seat", null, 2.5f, 0, -0.4f).transform,
                "buddySitPosition", Make("Dog Couch Spot", null, 2.5f, 0, 0.5f), "buddy", dog,
                "dialogue", "Let's wait out the rest of the storm together.");
            couch.SetActive(false);
            GameObject after = Make("After The Storm", null);
            Dialogue dialogue = Add<Dialogue>(after, "leftDialogue", GameObject.Find("LeftDialogue"), "rightDialogue", dog.buddyMesh,
                "leftStrings", new[] { "See? Nothing to be scared of, <NAME>." }, "rightStrings", new[] { "*snuggles*" },
                "enableAfter", new[] { couch });
            dialogue.enabled = false;
            Set(tasks, "finalTask", treatRow);
            Set(tasks, "finalObject", treatTask);
            Set(tasks, "secondaryFinalTask", treatTask);
            Set(tasks, "secondaryFinalObject", after);
        }

        /// <summary>A switch that starts off and turns its light on when clicked.</summary>
        private static void Switch(string name, float x, float y, float z, Vector3 size, GameObject light)
        {
            GameObject button = Make(name, null, x, y, z);
            button.AddComponent<BoxCollider>().size = size;
            button.AddComponent<AudioSource>().clip = Clip(name + " switch", 0.2f);
            button.AddComponent<Outline>();
            Add<Lightswitch>(button, "lights", new[] { light }, "startOn", false, "allowOff", false);
            light.SetActive(false);
        }

        /// <summary>An open curtain at the side of its window; closed, it covers its half.</summary>
        private static void Drape(string name, Transform window, float x, float closedX)
        {
            GameObject drape = Make(name, window, x, 0, 0);
            drape.transform.localScale = new Vector3(0.2f, 1.5f, 0.05f);
            drape.AddComponent<BoxCollider>();
            Add<Curtain>(drape, "xScale", 0.6f, "xPosition", closedX);
        }
    }
}
