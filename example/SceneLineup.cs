/*
 * Builds the buddy lineup scene. It creates the defaults record, the selection room with its
 * colour-cycling sign and three wandering dogs, a hidden follow camera, and a hidden naming room
 * with the chosen dog's model and confetti. Four menu panels follow: confirm, name, collar colour
 * and end. Their buttons call methods on one BuddySelectorController, which is created before the
 * panels so those method groups can bind to it. The panels are built and then all switched off
 * together. Last, every dog gets the selector, and the selector gets the dogs, panels, rooms,
 * camera and sounds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Example.Host;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Scene 0: three dogs wander in the lineup room (Purple cannot be chosen); the selector
        /// walks the player through confirm, name (on-screen keyboard) and collar colour to the end
        /// panel, whose Next button fades to the intro.
        /// </summary>
        public static void Lineup()
        {
            Prefabs.Common();
            // The default skin uses the same tint as the Blue dog, and the default collar is the
            // same red that every lineup dog starts with. defaultName is passed as null.
            Add<PersistentInfo>(new GameObject("PersistentInfo"), "defaultName", null,
                "defaultColor", Mat("Blue Skin", new Color(0.3f, 0.5f, 0.9f)), "defaultCollarColor", Mat("Red Collar", Color.red));
            new GameObject("Terrain").AddComponent<Terrain>();
            Prefabs.Hud(out Image heart, out ScreenFader fader);
            heart.gameObject.SetActive(false);

            GameObject room = new GameObject("SelectionRoom");
            GameObject sign = Ui("Sign", room.transform);
            Add<ColorCycler>(sign, "changeTime", 0.5f, "image", sign.AddComponent<Image>(),
                "colors", new[] { Color.red, Color.yellow, Color.green, Color.blue, Color.white });
            Label("Title", sign.transform, "Choose your buddy!");

            Buddy[] dogs =
            {
                LineupDog("Blue", -2f, new Color(0.3f, 0.5f, 0.9f), "laid-back", "watermelon", "eating"),
                LineupDog("Purple", 0f, new Color(0.6f, 0.3f, 0.8f), "playful", "kibble", "fetch"),
                LineupDog("Yellow", 2f, new Color(0.95f, 0.85f, 0.3f), "energetic", "bacon", "walking"),
            };
            // dogs[1] is Purple, the middle dog at x = 0. It stays in the lineup but is marked not
            // selectable, with its own refusal line.
            Set(dogs[1], "buddySelectable", false);
            Set(dogs[1], "unselectableText", "Sorry, I already have a family!");

            GameObject camera = Make("BuddyCamera", null, 0, 1.5f, -4f);
            camera.AddComponent<Camera>();
            camera.AddComponent<FollowCamera>();
            // The follow camera starts inactive.
            camera.SetActive(false);

            GameObject namingRoom = Make("NamingRoom", null, 0, 0, 20f);
            GameObject confetti = Make("Confetti", namingRoom.transform, 0, 2f, 0);
            confetti.SetActive(false);
            // This one ConfettiControl serves both as the selector's naming room and as the end
            // menu's confetti.
            ConfettiControl party = Add<ConfettiControl>(namingRoom, "Confetti", confetti);
            GameObject chosen = Make("Your Buddy", namingRoom.transform);
            chosen.AddComponent<Animator>();
            SkinnedMeshRenderer skin = Make("Your Buddy Mesh", chosen.transform, 0, 0.5f, 0).AddComponent<SkinnedMeshRenderer>();
            skin.material = Mat("Blue Skin", new Color(0.3f, 0.5f, 0.9f));
            MeshRenderer collar = Make("Your Buddy Collar", chosen.transform, 0, 0.7f, 0.3f).AddComponent<MeshRenderer>();
            collar.material = Mat("Red Collar", Color.red);
            // A second Buddy for the naming room: it does not wander and cannot be selected. The
            // collar picker at the colour panel is pointed at this instance, not at the lineup
            // dogs.
            Buddy named = Add<Buddy>(chosen, "buddySelectable", false, "wanderMode", false, "buddyMesh", skin, "collarMesh", collar);
            Add<BuddyHeartBeat>(chosen, "heartUI", heart.gameObject,
                "bigHeart", Art("big heart", 60, 60), "littleHeart", Art("little heart", 40, 40));
            namingRoom.SetActive(false);

            GameObject menus = new GameObject("Menus", typeof(RectTransform));
            BuddySelectorController selector = new GameObject("BuddySelector").AddComponent<BuddySelectorController>();
            selector.gameObject.AddComponent<AudioSource>();

            GameObject confirmPanel = Ui("ConfirmationPanel", menus.transform);
            InitialConfirmationMenu confirmMenu = Add<InitialConfirmationMenu>(confirmPanel,
                "temperment", Label("Temperment", confirmPanel.transform, ""),
                "favoriteFood", Label("FavoriteFood", confirmPanel.transform, ""),
                "favoriteActivity", Label("FavoriteActivity", confirmPanel.transform, ""),
                "defaultButton", UiButton("Confirm", confirmPanel.transform, selector.ConfirmBuddy));
            // The Decline button is not kept, and only Confirm becomes the panel's default button.
            UiButton("Decline", confirmPanel.transform, selector.DeselectBuddy);

            GameObject namePanel = Ui("NamePanel", menus.transform);
            Label("Prompt", namePanel.transform, "What's your buddy's name?");
            InputField field = Ui("NameField", namePanel.transform).AddComponent<InputField>();
            // The field's text component is a label created as its own child.
            field.textComponent = Label("Name", field.transform, "");
            // The keyboard is built under the name panel, and it returns its first letter key, Q.
            Button firstKey = LineupKeyboard(Ui("Keyboard", namePanel.transform).transform, field);
            // inputText is that same label, so the menu and the field share one Text.
            Add<NamePickerMenu>(namePanel, "inputText", field.textComponent, "defaultButton", firstKey);
            UiButton("Confirm Name", namePanel.transform, selector.ConfirmBuddyName);

            GameObject colorPanel = Ui("ColorPanel", menus.transform);
            ColorPickerMenu colorMenu = Add<ColorPickerMenu>(colorPanel, "buddy", named);
            foreach (Material color in new[] { Mat("Red Collar", Color.red), Mat("Green Collar", Color.green),
                Mat("Pink Collar", new Color(1f, 0.5f, 0.7f)), Mat("Gold Collar", new Color(1f, 0.8f, 0.2f)) })
            {
                // Each pass of foreach has its own color variable, so each lambda sets its own
                // material rather than the last one.
                Button choice = UiButton(color.name, colorPanel.transform, () => colorMenu.SetCollarColor(color));
                // The ?? keeps the first button assigned, so the default is Red Collar.
                colorMenu.defaultButton = colorMenu.defaultButton ?? choice;
            }
            UiButton("Confirm Collar", colorPanel.transform, selector.ConfirmBuddyColor);

            GameObject endPanel = Ui("EndPanel", menus.transform);
            AudioSource music = endPanel.AddComponent<AudioSource>();
            music.clip = Clip("celebration music", 30f);
            // The congratulations text keeps the <NAME> token as given.
            EndMenu endMenu = Add<EndMenu>(endPanel, "congratzText", "Congratulations! <NAME> is coming home with you!",
                "textBox", Label("Congratz", endPanel.transform, ""), "congratzConfetti", party);
            Button next = UiButton("Next", endPanel.transform, endMenu.NextScene);
            endMenu.defaultButton = next;
            next.gameObject.AddComponent<ButtonSelectSelf>();
            // The Next button's colour cycler is given the end panel's celebration music, with
            // syncMusic turned on.
            Add<ColorCycler>(next.gameObject, "buttonMode", true, "button", next, "syncMusic", true, "audio", music,
                "colors", new[] { Color.yellow, Color.blue, Color.white });

            // All four panels are created active and only switched off here, after their children
            // and components have been added.
            foreach (GameObject panel in new[] { confirmPanel, namePanel, colorPanel, endPanel })
            {
                panel.SetActive(false);
            }
            foreach (Buddy dog in dogs)
            {
                dog.bsc = selector;
            }
            // The list is a copy of the array in lineup order, Blue, Purple, Yellow, and it
            // includes the unselectable Purple.
            selector.selectableBuddies = new System.Collections.Generic.List<Buddy>(dogs);
            selector.ConfirmationPanel = confirmMenu;
            // The NamePickerMenu added earlier was not stored, so it is fetched back from its
            // panel.
            selector.NamePanel = namePanel.GetComponent<NamePickerMenu>();
            selector.ColorPanel = colorMenu;
            selector.EndPanel = endMenu;
            selector.BuddySelectionRoom = room;
            selector.BuddyNamingRoom = party;
            // This is Blue's Button, the one LineupDog adds and wires to selectBuddy.
            selector.defaultButton = dogs[0].GetComponent<Button>();
            selector.buddyCamera = camera;
            Set(selector, "heart", heart.gameObject);
            Set(selector, "declineSound", Clip("decline"));
            Set(selector, "confirmSound", Clip("confirm"));
        }

        /// <summary>
        /// A wandering lineup dog: Buddy, its Button (focus lights the outline), body collider,
        /// agent, animator, skin "Color Skin" with an outline, collar and voice.
        /// </summary>
        private static Buddy LineupDog(string color, float x, Color tint, string temperment, string food, string activity)
        {
            // The x argument spaces the dogs along the row: -2 for Blue, 0 for Purple and 2 for
            // Yellow.
            GameObject dog = Make(color, null, x, 0, 0);
            BoxCollider body = dog.AddComponent<BoxCollider>();
            body.center = new Vector3(0, 0.4f, 0);
            body.size = new Vector3(0.6f, 0.8f, 1f);
            dog.AddComponent<NavMeshAgent>().speed = 1f;
            dog.AddComponent<Animator>();
            AudioSource voice = dog.AddComponent<AudioSource>();
            GameObject mesh = Make(color + " Mesh", dog.transform, 0, 0.5f, 0);
            SkinnedMeshRenderer skin = mesh.AddComponent<SkinnedMeshRenderer>();
            skin.material = Mat(color + " Skin", tint);
            // The outline goes on the mesh child, not on the dog root that holds the collider and
            // Button.
            mesh.AddComponent<cakeslice.Outline>();
            MeshRenderer collar = Make(color + " Collar", dog.transform, 0, 0.7f, 0.3f).AddComponent<MeshRenderer>();
            // Every lineup dog starts with the red collar material, matching the defaults record.
            collar.material = Mat("Red Collar", Color.red);
            dog.AddComponent<BuddyMovement>();
            // buddyName is the colour string, and the dog's own root serves as its dialogue spawn
            // point.
            Buddy buddy = Add<Buddy>(dog, "buddyName", color, "temperment", temperment, "food", food, "activity", activity,
                "buddyMesh", skin, "collarMesh", collar, "dialogueSpawn", dog, "audio", voice,
                "hoverSound", Clip("hover"), "selectSound", Clip("select"), "wanderRadius", 2f);
            // Clicking the dog's Button calls selectBuddy on the Buddy just added.
            dog.AddComponent<Button>().onClick.AddListener(buddy.selectBuddy);
            return buddy;
        }

        /// <summary>
        /// The on-screen keyboard typing into the field: letter keys (tagged Key, so shift flips
        /// them), shift, space and delete. Returns the first letter key.
        /// </summary>
        private static Button LineupKeyboard(Transform keyboard, InputField field)
        {
            AudioClip click = Clip("key", 0.1f);
            Button first = null;
            // The 26 letters come in QWERTY order, followed by three special keys, 29 keys in all.
            foreach (string name in "QWERTYUIOPASDFGHJKLZXCVBNM".ToCharArray().Select(c => c.ToString())
                .Concat(new[] { "Shift", "Space", "Delete" }))
            {
                GameObject key = Ui(name, keyboard);
                Button button = key.AddComponent<Button>();
                Label("Label", key.transform, name);
                key.AddComponent<AudioSource>();
                // A one-character name is a letter key. Any other name is parsed as a KeyType
                // member of the same name, and Enum.Parse throws ArgumentException if none
                // matches.
                KeyboardKey.KeyType type = name.Length == 1 ? KeyboardKey.KeyType.Letter
                    : (KeyboardKey.KeyType)System.Enum.Parse(typeof(KeyboardKey.KeyType), name);
                if (type == KeyboardKey.KeyType.Letter)
                {
                    key.tag = "Key";
                }
                // Add returns the KeyboardKey, whose Press becomes the click handler. Every key
                // shares the one click clip.
                button.onClick.AddListener(Add<KeyboardKey>(key, "keyType", type, "textArea", field, "keySound", click).Press);
                // The first pass sets this to Q, and later keys leave it alone.
                first = first ?? button;
            }
            return first;
        }
    }
}
