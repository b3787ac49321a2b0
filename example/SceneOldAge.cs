using cakeslice;
using UnityEngine;
using UnityEngine.UI;
using static Example.Host;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Years later: the old, sick dog coughs now and then and turns down the ball (the saved
        /// toy) and the leash; with both tasks done the phone call to the vet is what is left, and
        /// the call goes on to the next scene.
        /// </summary>
        public static void OldAge()
        {
            Prefabs.Common();
            GameObject hud = Prefabs.Hud(out Image heart, out ScreenFader fader);
            PlayerController player = Prefabs.Player(0, 0, hud.transform);
            // Built before the task list, so that "click Phone" finds the phone.
            GameObject phone = Make("Phone", null, -1.5f, 0.9f, 0.8f);
            phone.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.1f, 0.3f);
            TaskList tasks = Prefabs.Tasks(hud.transform, "Fetch|Play fetch with <NAME>", "Walk|Take <NAME> for a walk");
            GameObject phoneRow = Ui("Phone Row", tasks.transform);
            Label("Label", phoneRow.transform, "Call the vet");
            phoneRow.SetActive(false);
            Set(tasks, "finalTask", phoneRow);
            Set(tasks, "finalObject", phone);
            // The old dog potters about its corner, within a unit of its root.
            BuddyController dog = Prefabs.Dog(0, 0, player, heart, tasks.gameObject, "old", true, "sick", true,
                "minCoughTime", 6f, "maxCoughTime", 15f, "walkSpeed", 1.5f, "wanderRadius", 1f, "attentionSpan", 120f);
            dog.transform.position = new Vector3(1.5f, 0, 3);

            Prefabs.Ball(-1.2f, 2, dog, tasks.gameObject);

            GameObject leash = Make("Leash", null, 1.3f, 1, 1.5f);
            leash.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.4f, 0.1f);
            leash.AddComponent<Outline>();
            leash.AddComponent<AudioSource>();
            Add<Leash>(leash, "screenFader", fader, "returnPosition", Make("Front Door", null, 0, 0, -1).transform, "taskList", tasks.gameObject, "buddy", dog,
                "buddyFavorite", "walking", "failMessageBefore", "Want to go for a walk, <NAME>?",
                "failMessageAfter", "<NAME> doesn't have the energy for walks anymore...", "failSound", Clip("whimper"));

            phone.AddComponent<MeshRenderer>().material = Mat("Phone Black", Color.black);
            phone.AddComponent<Outline>();
            Add<Phone>(phone, "screenFader", fader, "taskList", tasks.gameObject,
                "leftDialogue", GameObject.Find("LeftDialogue"), "rightDialogue", GameObject.Find("RightDialogue"),
                "startDialogue", "I should call the vet about that cough.",
                "leftStrings", new[] { "Hi, I'm calling about <NAME>.", "I see... how long does <NAME> have?" },
                "rightStrings", new[] { "Yes, I have the test results here.", "I'm so sorry. It's time to say goodbye." });
        }
    }
}
