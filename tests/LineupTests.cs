/*
 * Plays the lineup scene at build index 0 and the intro at index 1 as a player would. Clicks and
 * key presses move through choosing a dog, confirming it, typing a name, choosing a collar and the
 * end panel. Results are checked against printed lines, UI texts, EventSystem focus, outlines and
 * PersistentInfo. The intro test is a cumulative timeline: each wait advances shared game time, so
 * every check belongs to the moment its preceding waits reach.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The lineup (choose, confirm, name, collar, finish) and the intro cut scene.
    /// </summary>
    public class LineupTests : Play
    {
        private static bool Outlined(string dog)
        {
            // Reads the first cakeslice.Outline found on the named dog or under it; that one
            // enabled flag stands for the dog's highlight.
            return Named(dog).GetComponentsInChildren<cakeslice.Outline>()[0].enabled;
        }

        private static string Selected()
        {
            // Name of the object EventSystem.current has selected, which shows where keyboard and
            // gamepad focus sits.
            return EventSystem.current.currentSelectedGameObject.name;
        }

        private static string Typed()
        {
            return Named("Name").GetComponent<Text>().text;
        }

        [Fact]
        public void ChoosingADogOpensItsCardAndDecliningGivesFocusBack()
        {
            Start(0);
            // Submitting on Purple prints a refusal and opens no confirmation panel.
            Do("wait 0.02", "select Purple", "press Submit");
            Assert.Contains("Purple (NORMAL): Sorry, I already have a family!", Output);
            Assert.Null(Named("ConfirmationPanel"));

            Do("click Blue", "wait 0.02");
            Assert.Contains("sound: Blue plays select", Output);
            // Each card line is a label, a newline, a tab and then the value.
            Assert.Equal("Temperment: \n\tlaid-back", Named("Temperment").GetComponent<Text>().text);
            Assert.Equal("Favorite Food: \n\twatermelon", Named("FavoriteFood").GetComponent<Text>().text);
            Assert.Equal("Favorite Activity: \n\teating", Named("FavoriteActivity").GetComponent<Text>().text);
            Transform camera = Named("BuddyCamera").transform;
            // The BuddyCamera looks about 6 degrees, give or take 1, off the straight line to
            // Blue.
            Assert.Equal(6f, Vector3.Angle(camera.forward, Named("Blue").transform.position - camera.position), 1);

            // Clicking Yellow while Blue's card is open changes nothing: the card text and the
            // follow camera's target stay on Blue.
            Do("click Yellow");
            Assert.Equal("Temperment: \n\tlaid-back", Named("Temperment").GetComponent<Text>().text);
            Assert.Same(Named("Blue").transform, Find<FollowCamera>().target);

            Do("click Decline");
            Assert.Contains("sound: BuddySelector plays decline", Output);
            Assert.Null(Named("ConfirmationPanel"));
            Assert.Null(Named("BuddyCamera"));
            // Declining closes the panel and its camera and gives focus back to Blue, whose
            // outline is on.
            Assert.Equal("Blue", Selected());
            Assert.True(Outlined("Blue"));
            NoErrors();
        }

        [Fact]
        public void LineupDogsWanderAndLightUpWhenFocused()
        {
            // Seed 3 makes the dogs' random wandering repeat between runs.
            Start(0, 3);
            Do("wait 0.3");
            Buddy[] dogs = Object.FindObjectsOfType<Buddy>();
            Assert.All(dogs, d => Assert.True(d.GetComponent<Animator>().GetBool("walk")));

            Do("wait 3");
            Assert.NotEqual(Color.white, Named("Sign").GetComponent<Image>().color);
            // wanderTime is non-public, so it is read by reflection. When a dog is not walking, a
            // leg longer than half of wanderMaxTime must leave it sitting, and a shorter one
            // standing.
            FieldInfo leg = typeof(Buddy).GetField("wanderTime", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (Buddy dog in dogs)
            {
                // Every dog has moved at least 0.1 but no more than 4 from Initialpos.
                Assert.InRange(Vector3.Distance(dog.transform.position, dog.Initialpos), 0.1f, 4f);
                bool longLeg = (float)leg.GetValue(dog) > dog.wanderMaxTime / 2;
                Animator pose = dog.GetComponent<Animator>();
                Assert.True(pose.GetBool("walk") || pose.GetBool(longLeg ? "sit" : "stand"));
            }

            // Blue has focus at first. Selecting Yellow moves the highlight, so only Yellow's
            // outline is enabled.
            Assert.True(Outlined("Blue"));
            Do("select Yellow");
            Assert.True(Outlined("Yellow"));
            Assert.False(Outlined("Blue"));
            NoErrors();
        }

        [Fact]
        public void ConfirmingMovesToTheNamingRoomWithTheChosenDog()
        {
            Start(0);
            Do("click Yellow", "click Confirm");
            Assert.Contains("sound: BuddySelector plays confirm", Output);
            Assert.Null(Named("SelectionRoom"));
            Assert.Null(Named("Terrain"));
            Assert.Empty(Object.FindObjectsOfType<BuddyMovement>());
            // StartsWith allows a suffix on the name, such as the one Unity adds to instanced
            // materials.
            Assert.StartsWith("Yellow Skin", Named("Your Buddy").GetComponent<Buddy>().buddyMesh.sharedMaterial.name);
            Assert.StartsWith("Yellow Skin", PersistentInfo.buddyColor.name);
            Assert.NotNull(Named("Heart"));
            // Yellow's traits are copied into PersistentInfo; the tuple compares all three at
            // once.
            Assert.Equal(("bacon", "walking", "energetic"),
                (PersistentInfo.favoriteFood, PersistentInfo.favoriteActivity, PersistentInfo.temperament));
            Assert.NotNull(Named("NamePanel"));
            Assert.Equal("Q", Selected());
            NoErrors();
        }

        [Fact]
        public void TheKeyboardTypesTheNameWithShiftSpaceAndDelete()
        {
            Start(0);
            Do("click Blue", "click Confirm");
            // Key labels start lower case.
            Assert.Equal("q", Named("Q").GetComponentInChildren<Text>().text);

            // Shift toggles: R is typed upper case, the second Shift makes e and x lower case, and
            // the third makes J upper case. Afterwards every key label equals its upper-case
            // object name, while the Shift key keeps its own label.
            Do("click Shift", "click R", "click Shift", "click E", "click X", "click Space", "click Shift", "click J");
            Assert.All(GameObject.FindGameObjectsWithTag("Key"), k => Assert.Equal(k.name, k.GetComponentInChildren<Text>().text));
            Assert.Equal("Shift", Named("Shift").GetComponentInChildren<Text>().text);
            // Delete removes the one character typed by R, leaving Rex J.
            Do("click Shift", "click R", "click Delete");
            Assert.Equal("Rex J", Typed());
            Assert.Contains("sound: R plays key", Output);

            Do("click Confirm Name");
            Assert.Equal("Rex J", PersistentInfo.buddyName);
            Assert.Null(Named("NamePanel"));
            Assert.NotNull(Named("ColorPanel"));
            NoErrors();
        }

        [Fact]
        public void AnEmptyNameIsRefusedAndDeleteOnEmptyChangesNothing()
        {
            Start(0);
            // Delete on an empty name still plays the key sound and leaves the text empty.
            Do("click Blue", "click Confirm", "click Delete");
            Assert.Contains("sound: Delete plays key", Output);
            Assert.Equal("", Typed());

            // An empty name is refused: the decline sound plays, the naming panel stays, the
            // collar panel never opens and buddyName stays null.
            Do("click Confirm Name");
            Assert.Contains("sound: BuddySelector plays decline", Output);
            Assert.NotNull(Named("NamePanel"));
            Assert.Null(Named("ColorPanel"));
            Assert.Null(PersistentInfo.buddyName);
            NoErrors();
        }

        [Fact]
        public void TheCollarAndTheEndPanelLeadToTheIntro()
        {
            // A leftover name is cleared once the scene runs, and skin and collar start as Blue
            // Skin and Red Collar.
            PersistentInfo.buddyName = "Stale";
            Start(0);
            Do("wait 0.02");
            Assert.Null(PersistentInfo.buddyName);
            Assert.Equal("Blue Skin", PersistentInfo.buddyColor.name);
            Assert.Equal("Red Collar", PersistentInfo.buddyCollarColor.name);

            Do("click Blue", "click Confirm", "click Shift", "click R", "click Shift", "click E", "click X", "click Confirm Name",
                "click Green Collar");
            Assert.Equal("Green Collar", Named("Your Buddy").GetComponent<Buddy>().collarMesh.sharedMaterial.name);
            Assert.Equal("Green Collar", PersistentInfo.buddyCollarColor.name);

            Do("click Confirm Collar", "wait 1.1");
            // The congratulation text uses the name typed through the keyboard.
            Assert.Equal("Congratulations! Rex is coming home with you!", Named("Congratz").GetComponent<Text>().text);
            Assert.NotNull(Named("Confetti"));
            Assert.Contains("Selecting self...", Output);
            Assert.Equal("Next", Selected());
            Assert.True(Named("EndPanel").GetComponent<AudioSource>().isPlaying);
            Assert.Equal(Color.yellow, Named("Next").GetComponent<Button>().colors.selectedColor);

            // About half opaque one second after Next; by 2.1 seconds the intro scene, index 1, is
            // active.
            Do("click Next", "wait 1");
            Assert.InRange(Find<ScreenFader>().GetComponent<Image>().color.a, 0.4f, 0.6f);
            Do("wait 1.1");
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            NoErrors();
        }

        [Fact]
        public void TheIntroPlaysFadesFastForwardsAndGoesHome()
        {
            Start(1);
            CutScene cut = Find<CutScene>();
            TextMeshProUGUI preText = Find<TextMeshProUGUI>();
            Image hud = Named("IntroCanvas").transform.Find("FF HUD").GetComponent<Image>();
            Do("wait 2.1");
            // At 2.1 seconds the pre-text has faded in.
            Assert.True(preText.color.a > 0.9f);

            // By 9.6 seconds the pre-text is gone, the scrapbook is shown, every frame is
            // transparent and the intro music has started.
            Do("wait 7.5");
            Assert.False(preText.gameObject.activeInHierarchy);
            Assert.True(Named("Scrapbook").GetComponent<Image>().color.a > 0.9f);
            Assert.All(cut.frames, f => Assert.Equal(0f, f.color.a));
            Assert.Contains("sound: CutScene plays intro music", Output);

            // At 13.6 seconds frame 2 is more than half visible and brighter than frame 1, while
            // the VHS effect and the fast-forward HUD are on.
            Do("wait 4");
            Assert.True(cut.frames[2].color.a > 0.5f);
            Assert.True(cut.frames[1].color.a < cut.frames[2].color.a);
            Assert.True(Find<VHSPostProcessEffect>().enabled);
            Assert.True(hud.gameObject.activeSelf);
            Assert.Contains("sound: CutScene plays fast forward", Output);

            // At 15.2 seconds the HUD shows the pause sprite, the VHS effect is off and frame 5
            // has begun to appear; by 17.2 the HUD is hidden.
            Do("wait 1.6");
            Assert.Equal("pause", hud.sprite.name);
            Assert.False(Find<VHSPostProcessEffect>().enabled);
            Assert.True(cut.frames[5].color.a > 0);
            Do("wait 2");
            Assert.False(hud.gameObject.activeSelf);

            // The fader passes 0.3 at 20.7 seconds, and scene 2 is active by 21.7.
            Do("wait 3.5");
            Assert.True(Find<ScreenFader>().GetComponent<Image>().color.a > 0.3f);
            Do("wait 1");
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
            NoErrors();
        }
    }
}
