using cakeslice;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Example.Host;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The pet store: foods on the left shelf go to the food dish, where the dog eats its
        /// favourite; once it has eaten, the Counter opens the toy shelf on the right, and the toy
        /// that suits the dog's temperament ends the scene. A cart follows the player and the
        /// "Find Toys" sign sends a guide ahead to the toy spot.
        /// </summary>
        public static void Store()
        {
            Prefabs.Common();
            GameObject hud = Prefabs.Hud(out Image heart, out ScreenFader fader);
            PlayerController player = Prefabs.Player(0, 0, hud.transform);
            // The dog pads about in front of the counter, within a unit of its root; the food
            // stand point lies beyond that, so a placed food always calls it over.
            BuddyController dog = Prefabs.Dog(0, 0, player, heart, null, "wanderRadius", 1f, "attentionSpan", 60f);
            dog.transform.position = new Vector3(0.5f, 0, 2.2f);
            GameObject left = GameObject.Find("LeftDialogue");

            Counter counter = Add<Counter>(Make("Meal Counter", null), "triggerAt", 1,
                "enableMessage", "<NAME> is full! Let's find a toy to take home.");

            GameObject foodDish = Make("Food Dish", null, -0.5f, 0, 3.5f);
            Add<PickerTarget>(foodDish, "buddy", dog, "counterItem", counter, "mode", "food",
                "standPoint", Make("Food Stand Point", null, -0.5f, 0, 3.4f), "dialogueSpawn", left,
                "likeDialogue", "That one's the favourite!", "likeSound", Clip("happy bark"), "chewSound", Clip("chew"),
                "dislikeDialogue", "Not a fan of that one, huh?", "dislikeType", VikingCrew.Tools.UI.SpeechBubbleManager.SpeechbubbleType.THINKING,
                "dislikeSound", Clip("growl"));
            // The foods are the lineup dogs' favourites and the toys' itemNames their temperaments.
            StoreItem("Watermelon", -1.5f, 1.5f, "watermelon", foodDish.transform);
            StoreItem("Kibble", -1.5f, 2.2f, "kibble", foodDish.transform);
            StoreItem("Bacon", -1.5f, 2.9f, "bacon", foodDish.transform);

            GameObject toySpot = Make("Toy Spot", null, 0.5f, 0, 3.5f);
            Add<PickerTarget>(toySpot, "buddy", dog, "mode", "toy", "dialogueSpawn", left,
                "likeDialogue", "Looks like we found the one!", "likeSound", Clip("happy bark"), "dislikeSound", Clip("huff"));
            GameObject[] toys =
            {
                StoreItem("Octopus Toy", 1.5f, 1.5f, "laid-back", toySpot.transform),
                StoreItem("Rope Toy", 1.5f, 2.2f, "playful", toySpot.transform),
                StoreItem("Squeaky Bone", 1.5f, 2.9f, "energetic", toySpot.transform),
            };
            Set(counter, "objectsToEnable", toys);
            foreach (GameObject toy in toys)
            {
                toy.SetActive(false);
            }

            GameObject cart = Make("Shopping Cart", null, 1, 0, -1.5f);
            cart.AddComponent<MeshRenderer>().material = Mat("Cart Metal", new Color(0.5f, 0.5f, 0.5f));
            NavMeshAgent cartAgent = cart.AddComponent<NavMeshAgent>();
            cartAgent.speed = 3;
            cartAgent.stoppingDistance = 1.5f;
            Add<MoveTo>(cart, "goal", player.transform);

            GameObject guide = Make("Paw Prints", null, 1, 0, 3);
            NavMeshAgent guideAgent = guide.AddComponent<NavMeshAgent>();
            guideAgent.speed = 2;
            BuddyGuide pawPrints = Add<BuddyGuide>(guide, "agent", guideAgent, "buddy", dog.movementControl.gameObject);
            UiButton("Find Toys", hud.transform, () => pawPrints.Follow(toySpot));
        }

        /// <summary>
        /// A store PickerItem turning on its shelf, outlined, until it is placed. It has no parent,
        /// so the body it gets on placement falls freely.
        /// </summary>
        private static GameObject StoreItem(string name, float x, float z, string itemName, Transform target)
        {
            GameObject item = Make(name, null, x, 1, z);
            item.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
            item.AddComponent<MeshRenderer>().material = Mat(name, Color.white);
            item.AddComponent<AudioSource>();
            item.AddComponent<Outline>();
            Add<RotateCustom>(item, "rotationSpeed", new Vector3(0, 45, 0));
            Add<PickerItem>(item, "targetPosition", target, "itemName", itemName, "dialogue", "", "storeMode", true,
                "bounceSound", Clip("bounce"), "pickupSound", Clip("pickup"));
            return item;
        }
    }
}
