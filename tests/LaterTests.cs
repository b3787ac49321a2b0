/*
 * Plays the later scenes end to end. Each test sets any PersistentInfo values it needs, starts a
 * scene by build index, and drives it with timed commands through Do. It then checks the printed
 * Output, which objects exist, transforms, the dog's heart rate and the active scene index. Waits
 * add up, so moving an assertion before or after a wait changes which stage of a sequence it sees.
 * Dog and Heart look the dog up again on every call, so they always read the current scene.
 */
using System.Text.RegularExpressions;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The store, storm, old age, farewell and final scenes (jobs 19 to 23, the phone, the sick
    /// dog, the store and storm helpers) and the Counter and scared-dog rules.
    /// </summary>
    public class LaterTests : Play
    {
        /// <summary>
        /// Counts the non-overlapping occurrences of a literal string in everything printed so far.
        /// Regex.Escape stops characters such as &gt; &lt; * ( ) in bubble text from being read as
        /// pattern syntax.
        /// </summary>
        private int Count(string text)
        {
            return Regex.Matches(Output, Regex.Escape(text)).Count;
        }

        private static BuddyController Dog()
        {
            return Find<BuddyController>();
        }

        /// <summary>
        /// Reads the rate from the first BuddyHeartBeat found on the dog or under it. The tests
        /// compare it with whole values: 140 when scared, 120, 80, and 0 at the end.
        /// </summary>
        private static float Heart()
        {
            return Dog().GetComponentInChildren<BuddyHeartBeat>().heartRate;
        }

        /// <summary>
        /// Ground-plane distance only, because y is dropped. Example: a gap of (3, 1, 4) gives a
        /// distance of 5, not about 5.1.
        /// </summary>
        private static float Apart(GameObject a, GameObject b)
        {
            Vector3 gap = a.transform.position - b.transform.position;
            return new Vector2(gap.x, gap.z).magnitude;
        }

        [Fact]
        public void FavouriteFoodIsEatenAndCountedOtherFoodsAreKnockedAway()
        {
            Start(3);
            Do("wait 1", "click Kibble", "click Bacon", "wait 4");
            GameObject kibble = Named("Kibble");
            // Two disliked foods were clicked, so there are two >_< reactions, but the thinking
            // remark must appear only once.
            Assert.Equal(2, Count("Buddy (NORMAL): >_<"));
            Assert.Equal(1, Count("LeftDialogue (THINKING): Not a fan of that one, huh?"));
            Assert.True(kibble.transform.position.x > 1, "the kibble is knocked away");
            // The toy is absent until the dog is full; it is checked again after the favourite is
            // eaten.
            Assert.Null(Named("Octopus Toy"));

            Do("click Watermelon", "wait 0.5");
            // Half a second after the click, the dog must already stand within 0.4 of the food
            // stand point.
            Assert.True(Apart(Dog().movementControl.gameObject, Named("Food Stand Point")) < 0.4f);
            Do("wait 2");
            Assert.Contains("Buddy (NORMAL): <3<3<3", Output);
            Assert.Contains("sound: Dog plays chew", Output);
            Assert.Equal(120, Heart());
            // The watermelon still exists 2.5 seconds after the click and is gone one second
            // later, which brackets how long eating takes.
            Assert.NotNull(Named("Watermelon"));
            Do("wait 1");
            Assert.Null(Named("Watermelon"));
            Assert.Contains("LeftDialogue (NORMAL): That one's the favourite!", Output);
            Assert.Contains("LeftDialogue (NORMAL): Buddy is full! Let's find a toy to take home.", Output);
            Assert.NotNull(Named("Octopus Toy"));

            // The player is placed two units short of the knocked-away kibble on x. A second
            // kibble pickup sound in total shows this click picked it up, like the first kibble
            // click did.
            Named("Player").transform.position = new Vector3(kibble.transform.position.x - 2, 0, kibble.transform.position.z);
            Do("click Kibble", "wait 1");
            Assert.Equal(2, Count("sound: Kibble plays pickup"));
            NoErrors();
        }

        [Fact]
        public void TheToyMatchingTheTemperamentIsTakenHomeOthersAreKnockedAway()
        {
            // Set before Start so the scene begins with this temperament. The rope toy, not the
            // default Octopus Toy from Play's constructor, should then be taken home.
            PersistentInfo.temperament = "playful";
            Start(3);
            // The favourite is eaten first so that the toys appear. The 13-second wait brings the
            // heart rate back down to 80 before the toys are clicked.
            Do("wait 1", "click Watermelon", "wait 13");
            Assert.Equal(80, Heart());
            Do("click Octopus Toy", "click Rope Toy");
            GameObject octopus = Named("Octopus Toy");
            GameObject rope = Named("Rope Toy");
            // Read right after the click, before the three-second wait.
            Assert.Equal(0.5f, rope.transform.localScale.x, 3);
            Do("wait 3.1");
            // The chosen toy ends up parented to the dog's mouth, and its name is stored in
            // PersistentInfo.toy.
            Assert.Same(Dog().buddyMouth.transform, rope.transform.parent);
            Assert.Equal("Rope Toy", PersistentInfo.toy);
            Assert.Equal(120, Heart());
            Assert.Contains("sound: Dog plays huff", Output);
            // Knocked away is judged by rigidbody velocity rather than position, so this check
            // must run while the octopus is still moving.
            Assert.True(octopus.GetComponent<Rigidbody>().velocity.x > 1, "the octopus is knocked away");
            Assert.True(Dog().movementControl.buddyAnimator.GetBool("sit"));
            Do("wait 1");
            Assert.Contains("LeftDialogue (NORMAL): Looks like we found the one!", Output);
            Do("wait 4");
            // Five seconds later, build index 4 is active, the scene the scared-dog tests start
            // from.
            Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
            NoErrors();
        }

        [Fact]
        public void StoreItemsTurnUntilPlacedTheCartFollowsAndThePawPrintsLeadToTheToys()
        {
            Start(3);
            Do("wait 1");
            Transform melon = Named("Watermelon").transform;
            GameObject cart = Named("Shopping Cart");
            GameObject paws = Named("Paw Prints");
            Quaternion before = melon.rotation;
            Do("wait 1");
            // Across one second, an unplaced item turns 45 degrees; precision 0 accepts any angle
            // that rounds to 45.
            Assert.Equal(45, Quaternion.Angle(before, melon.rotation), 0);
            Do("click Find Toys", "move 0 -1 0.5", "wait 2");
            // The player has just been moved, so the cart must be within 1.6 of the player and the
            // paw prints within 0.1 of Toy Spot.
            Assert.True(Apart(cart, Named("Player")) < 1.6f, "the cart follows the player");
            Assert.True(Apart(paws, Named("Toy Spot")) < 0.1f, "the paw prints reach the toy spot");
            // Clicking the watermelon places it; from then on its rotation must stay exactly the
            // same through the next second.
            Do("click Watermelon");
            before = melon.rotation;
            Do("wait 1");
            Assert.Equal(before, melon.rotation);
            NoErrors();
        }

        [Fact]
        public void CounterFiresOnceAtItsCount()
        {
            Start(3);
            Do("wait 0.1");
            Counter counter = Find<Counter>();
            // triggerAt is set to 2 through Host.Set. One countUp is then too few, the second
            // fires, and the third checks that it does not fire again: there is exactly one Buddy
            // is full! line.
            Host.Set(counter, "triggerAt", 2);
            counter.countUp();
            Assert.DoesNotContain("Buddy is full!", Output);
            Assert.Null(Named("Rope Toy"));
            counter.countUp();
            counter.countUp();
            Assert.Equal(1, Count("Buddy is full!"));
            Assert.NotNull(Named("Rope Toy"));
        }

        [Fact]
        public void ScaredDogComesForTheTreatOnceTheRoomIsSafeWhileLightningFlashes()
        {
            // Seed 3 makes this run's random choices repeat.
            Start(4, 3);
            Do("wait 1");
            Assert.True(Dog().movementControl.buddyAnimator.GetBool("scared"));
            Assert.Equal(140, Heart());
            // All three room tasks are done and then the treat is pressed; the next test shows
            // that anything less leaves the dog hiding.
            Do("click Lights", "click TV", "click Curtains", "press Treat", "wait 3");
            GameObject body = Dog().movementControl.gameObject;
            Assert.True(Apart(body, Named("Player")) < 2, "the dog comes to the player");
            // The player's treat object is inactive once the dog has eaten it.
            Assert.False(Find<PlayerController>().treat.activeSelf);
            Assert.Contains("LeftDialogue (NORMAL): *nom* ...thanks. I feel better now.", Output);
            Do("wait 8");
            // Within eight more seconds, the lightning timeline has played at least once, thunder
            // has sounded, and its pitch is no longer exactly 1.
            Assert.True(Named("Lightning").GetComponent<PlayableDirector>().playCount >= 1);
            Assert.Contains("sound: Lightning plays thunder", Output);
            Assert.NotEqual(1f, Named("Lightning").GetComponent<AudioSource>().pitch);
            NoErrors();
        }

        [Fact]
        public void ScaredDogStaysPutWithoutAllThreeTasksAndATreat()
        {
            Start(4);
            // Each treat press comes before the curtain task is finished, so no press follows all
            // three tasks.
            Do("wait 0.1", "press Treat", "click Lights", "click TV", "wait 1");
            GameObject body = Dog().movementControl.gameObject;
            Vector3 hiding = body.transform.position;
            Assert.True(Dog().movementControl.buddyAnimator.GetBool("scared"));
            Do("press Treat", "click Curtains", "wait 1");
            Assert.True(Find<TaskList>().GetTaskStatus("Curtains"));
            Assert.True(Dog().scared);
            // Exact Vector3 equality: any movement at all from the hiding spot fails.
            Assert.Equal(hiding, body.transform.position);
        }

        [Fact]
        public void OldDogIsPaleAndCoughsAtARandomTime()
        {
            Start(5, 7);
            Do("wait 0.1");
            Color.RGBToHSV(Dog().buddyMesh.GetComponent<Renderer>().material.color, out _, out float saturation, out _);
            // Expected saturation is 0.6 × (0.6 / 0.9) = 0.4, to three decimal places.
            Assert.Equal(0.6f * (0.6f / 0.9f), saturation, 3);
            // Steps 0.02 seconds at a time until the cough prints. The 16-second cap ends the loop
            // if it never comes, and seed 7 fixes when it comes.
            while (!Output.Contains("Buddy (NORMAL): *cough*") && Time.time < 16)
            {
                Host.Run(0.02f);
            }
            // The cough must land between 6 and 15.1 seconds of game time.
            Assert.InRange(Time.time, 6, 15.1f);
            Assert.Contains("sound: Dog plays cough", Output);
            Assert.Equal(120, Heart());
            // After the cough, the dog's audio pitch is above 1 and at most 1.5.
            Assert.InRange(Dog().movementControl.GetComponent<AudioSource>().pitch, 1.0001f, 1.5f);
            NoErrors();
        }

        [Fact]
        public void SickDogTurnsDownFetchAndWalk()
        {
            Start(5);
            // Ball is clicked twice. The dog refuses, with a ... bubble, a bleh sound and no !!!
            // line, yet Fetch is still marked done.
            Do("wait 1", "click Ball", "click Ball");
            TaskList tasks = Find<TaskList>();
            Assert.DoesNotContain("!!!", Output);
            Assert.Contains("Buddy (NORMAL): ...", Output);
            Assert.Contains("sound: Dog plays bleh", Output);
            Assert.Contains("LeftDialogue (THINKING): Not interested?", Output);
            Assert.True(tasks.GetTaskStatus("Fetch"));

            Do("click Leash");
            Assert.Contains("LeftDialogue (NORMAL): Want to go for a walk, Buddy?", Output);
            Do("wait 2");
            // The second ... line comes from refusing the walk.
            Assert.Equal(2, Count("Buddy (NORMAL): ..."));
            Assert.Contains("sound: Dog plays whimper", Output);
            // Walk stays open for two seconds after the refusal and is marked done only after the
            // narrator's line, by which time Phone Row exists.
            Assert.False(tasks.GetTaskStatus("Walk"));
            Do("wait 2");
            Assert.Contains("LeftDialogue (THINKING): Buddy doesn't have the energy for walks anymore...", Output);
            Assert.True(tasks.GetTaskStatus("Walk"));
            Assert.NotNull(Named("Phone Row"));
            NoErrors();
        }

        [Fact]
        public void PhoneCallPlaysBothSidesThenGoesOn()
        {
            Start(5);
            Do("wait 1", "click Phone", "wait 4");
            // Carriage returns are stripped so the match holds whatever line ending the console
            // uses. The block requires the blip to fall exactly between the two speakers' lines.
            Assert.Contains("LeftDialogue (NORMAL): Hi, I'm calling about Buddy.\nsound: SpeechBubbleManager plays blip\n"
                + "RightDialogue (SERIOUS): Yes, I have the test results here.", Output.Replace("\r", ""));
            Do("wait 4");
            Assert.Contains("RightDialogue (SERIOUS): I'm so sorry. It's time to say goodbye.", Output);
            // Brackets the scene change: still index 5 at 11.9 seconds after the call, index 6 by
            // 12.1.
            Do("wait 3.9");
            Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
            Do("wait 0.2");
            Assert.Equal(6, SceneManager.GetActiveScene().buildIndex);
            NoErrors();
        }

        [Fact]
        public void FarewellChoicesEndInGoodbyeAndTheLastScene()
        {
            PersistentInfo.buddyName = "Rex";
            Start(6);
            Do("wait 0.1");
            GameObject choices = Named("Choices");
            // Passing true includes inactive labels, so hidden choices must also carry the name
            // set before Start.
            Assert.All(choices.GetComponentsInChildren<TextMeshProUGUI>(true), t => Assert.Contains("Rex", t.text));
            // Each choice removes its own box and leaves the next one in place.
            Do("click Hold Paw");
            Assert.Null(Named("Box 1"));
            Assert.NotNull(Named("Box 2"));
            Do("click Stay Close", "click Say Goodbye");
            Assert.Null(Named("Box 3"));
            Assert.Contains("LeftDialogue (NORMAL): Goodbye buddy, you'll always be in my heart...", Output);
            Do("wait 2");
            // Two seconds after goodbye, the fader image is fully opaque.
            Assert.Equal(1, Find<ScreenFader>().GetComponent<Image>().color.a);
            Do("wait 12");
            Assert.Equal(0, Heart());
            // Still scene 6 at 21.9 seconds after goodbye, scene 7 by 22.0.
            Do("wait 7.9");
            Assert.Equal(6, SceneManager.GetActiveScene().buildIndex);
            Do("wait 0.1");
            Assert.Equal(7, SceneManager.GetActiveScene().buildIndex);
            NoErrors();
        }

        [Fact]
        public void FinalSceneShowsThePolaroidAndReturnsToTheMenu()
        {
            Sprite picture = Host.Art("picture of Rex");
            PersistentInfo.polaroidImage = picture;
            // The cursor is locked and hidden before Start, so the later asserts show that the
            // final scene frees it.
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            Start(7);
            Do("wait 0.1");
            // Same instance, not merely an equal sprite.
            Assert.Same(picture, Named("Polaroid").GetComponent<Image>().sprite);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Assert.True(Cursor.visible);
            Do("wait 6");
            // After six more seconds, build index 0, the lineup, is active again.
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            NoErrors();
        }
    }
}
