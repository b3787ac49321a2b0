/*
 * Plays the home scene (index 2, and 6 in one test) through command strings and checks the dog,
 * the task list, house objects, dialogue, pause, the heart and the player by reading component
 * state and the console Output. Each test may first set PersistentInfo fields, then calls Start
 * with a scene index, then alternates Do steps with assertions. Speech checks match the "speaker
 * (TYPE): text" lines that SpeechBubbleManager prints, so wording, speaker name and type name must
 * match exactly. Most tests finish with NoErrors as a last check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The home scene (2): the dog's life, the tasks that tick the list, the house objects, the
    /// dialogue, pause and the heart, played as the example plays them.
    /// </summary>
    public class HomeTests : Play
    {
        /// <summary>
        /// Searched again on every access, so the value always belongs to the scene that is loaded
        /// at that moment.
        /// </summary>
        private static BuddyController Dog => Find<BuddyController>();
        /// <summary>
        /// Position and facing checks use the moving body under movementControl, not the
        /// controller's own transform.
        /// </summary>
        private static Transform Body => Dog.movementControl.transform;
        private static BuddyHeartBeat Heart => Find<BuddyHeartBeat>();
        private static PlayerController Player => Find<PlayerController>();
        private static TaskList Tasks => Find<TaskList>();
        /// <summary>
        /// The spot the dog is expected to return to, read fresh each time it is used.
        /// </summary>
        private static Vector3 InFront => Named("InFrontOfPlayer").transform.position;

        /// <summary>
        /// Poses are animator bool parameters, so "sit" and "lying" are read from the animator, not
        /// from controller fields.
        /// </summary>
        private static bool Pose(string pose)
        {
            return Dog.movementControl.buddyAnimator.GetBool(pose);
        }

        /// <summary>
        /// Horizontal distance: copying b.y into a removes the height difference. Because Vector3
        /// is a struct, the caller's vector is unchanged. Example: (3,5,4) against (0,0,0) gives 5,
        /// not about 7.07.
        /// </summary>
        private static float Flat(Vector3 a, Vector3 b)
        {
            a.y = b.y;
            return Vector3.Distance(a, b);
        }

        [Fact]
        public void DogComesToSitFacingThePlayerBlinksAndFollows()
        {
            Start(2);
            // The set ends with 2 entries only if the eye was seen both open and closed during the
            // 100 steps of 0.02, about two seconds in all.
            HashSet<bool> eyes = new HashSet<bool>();
            for (int i = 0; i < 100; i++)
            {
                Do("wait 0.02");
                eyes.Add(Named("EyeLeft").GetComponent<Animator>().GetBool("EyeOpen"));
            }
            Assert.True(Pose("sit"));
            Assert.True(Flat(Body.position, InFront) < 0.4f);
            // A dot product above 0.9 between the body's forward and the unit vector to the player
            // allows at most about 25.8 degrees between them.
            Assert.True(Vector3.Dot(Body.forward, (Player.transform.position - Body.position).normalized) > 0.9f);
            Assert.Equal(2, eyes.Count);
            Assert.Contains("sound: Dog plays paw step", Output);
            // With no colour chosen the notepad sprite is the green one; the yellow skin case
            // expects "yellow notepad" instead.
            Assert.Equal("green notepad", Tasks.GetComponent<Image>().sprite.name);
            // After the player moves, the dog must again be within 0.4 of the marker, so it tracks
            // the marker rather than staying at its old spot.
            Do("move 0 -1 1.25", "wait 3");
            Assert.True(Flat(Body.position, InFront) < 0.4f);
            NoErrors();
        }

        [Fact]
        public void BoredDogWandersLegAfterLeg()
        {
            Start(2);
            Do("wait 2");
            // Dropping attentionSpan to 1 after the two-second settle makes the dog pick a wander
            // leg within 0.1 seconds, away from the marker by more than 0.1.
            Dog.attentionSpan = 1;
            Do("wait 0.1");
            Vector3 leg = Dog.agent.destination;
            Assert.True(Flat(leg, InFront) > 0.1f);
            Do("wait 8");
            // Eight seconds later a different destination has been chosen. It stays within 4.01 of
            // the origin; the extra 0.01 covers float rounding on a radius of 4.
            Assert.NotEqual(leg, Dog.agent.destination);
            Assert.True(Flat(Dog.agent.destination, Vector3.zero) <= 4.01f);
            NoErrors();
        }

        [Fact]
        public void ChosenYellowSkinAndCollarAreWornWider()
        {
            // The choices are set before Start so the scene reads them while it loads.
            PersistentInfo.buddyColor = Host.Mat("Yellow Skin", Color.yellow);
            PersistentInfo.buddyCollarColor = Host.Mat("Green Collar", Color.green);
            Start(2);
            // StartsWith is needed because reading Renderer.material gives the renderer its own
            // copy, named "name (Instance)".
            Assert.StartsWith("Yellow Skin", Dog.buddyMesh.GetComponent<Renderer>().material.name);
            Assert.StartsWith("Green Collar", Dog.collarMesh.GetComponent<Renderer>().material.name);
            // The yellow skin widens the body by 10%: local scale x is 1.1, compared to 3 decimal
            // places.
            Assert.Equal(1.1, Body.localScale.x, 3);
            Assert.Equal("yellow notepad", Tasks.GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void LyingDogStaysLying()
        {
            // Scene 6 starts with the dog lying. Its position is compared exactly after three
            // seconds, and SetSit clears the lying bool at once, with no wait.
            Start(6);
            Vector3 lying = Body.position;
            Do("wait 3");
            Assert.True(Pose("lying"));
            Assert.Equal(lying, Body.position);
            Dog.movementControl.SetSit();
            Assert.False(Pose("lying"));
        }

        [Fact]
        public void PettingRearsUpTicksPetAndHoldsStill()
        {
            Start(2);
            Do("wait 2", "click Dog");
            Assert.Contains("Buddy (NORMAL): ^_^", Output);
            // The dog's own bubble is one of three phrases picked at random, so the regex accepts
            // any of them. The parentheses are escaped because the printed type sits inside them.
            Assert.Matches(@"Dog \(NORMAL\): (Woof!|Arf arf!|\*wags tail\*)", Output);
            Assert.Contains("sound: Dog plays pet", Output);
            Assert.True(Dog.movementControl.buddyAnimator.GetTrigger("rearUp"));
            Assert.True(Tasks.GetTaskStatus("Pet"));
            // The heart rate is 100 while the dog is petted and back at 80 once it has returned to
            // the marker.
            Assert.Equal(100, Heart.heartRate);
            Vector3 petted = Body.position;
            Do("move 0 -1 1.25", "wait 1.6");
            // The dog holds its petted spot even though the player moved; after a further 2.2
            // seconds it is back within 0.4 of the marker.
            Assert.Equal(petted, Body.position);
            Do("wait 2.2");
            Assert.True(Flat(Body.position, InFront) < 0.4f);
            Assert.Equal(80, Heart.heartRate);
            NoErrors();
        }

        [Fact]
        public void ScaredDogRefusesPetting()
        {
            Start(2);
            Do("wait 2");
            // With scared set, the click takes the refusal path: a different face, the sad sound,
            // no Pet tick and no rise to 100.
            Dog.scared = true;
            Do("click Dog");
            Assert.Contains("Buddy (NORMAL): >_<", Output);
            Assert.Contains("sound: Dog plays sad", Output);
            Assert.False(Tasks.GetTaskStatus("Pet"));
            Assert.NotEqual(100, Heart.heartRate);
            NoErrors();
        }

        [Fact]
        public void ThrownBallIsFetchedAndDroppedBeforeThePlayer()
        {
            PersistentInfo.toy = "Chew Ring";
            Start(2);
            Do("wait 2", "click Ball");
            GameObject ball = Named("Ball");
            // The click puts the ball in the player's hand. Interact throws it: it has no parent
            // and its velocity is within 3 degrees of the hand's forward.
            Assert.Equal(Player.playerHand, ball.transform.parent);
            Assert.Contains("Buddy (NORMAL): !!!", Output);
            Do("press Interact");
            Assert.Null(ball.transform.parent);
            Assert.True(Vector3.Angle(ball.GetComponent<Rigidbody>().velocity, Player.playerHand.forward) < 3f);
            Assert.Contains("sound: Dog plays chase", Output);
            Do("wait 3");
            // After 3 seconds the ball is in the dog's mouth but Fetch is not ticked yet. It ticks
            // only once the ball has been dropped within 1 unit of the marker.
            Assert.Equal(Dog.buddyMouth.transform, ball.transform.parent);
            Assert.False(Tasks.GetTaskStatus("Fetch"));
            Do("wait 4");
            Assert.True(Tasks.GetTaskStatus("Fetch"));
            Assert.Contains("sound: Dog plays drop", Output);
            Assert.Null(ball.transform.parent);
            Assert.True(Flat(ball.transform.position, InFront) < 1f);
            NoErrors();
        }

        [Fact]
        public void SavedToyReplacesTheBallFavouriteFetchAndLostBall()
        {
            PersistentInfo.toy = "Rope Toy";
            PersistentInfo.favoriteActivity = "fetch";
            Start(2);
            GameObject ball = Named("Ball");
            // With the Rope Toy saved, only that toy child of Ball is active and the ball's own
            // mesh is hidden, so the click names the toy while the Ball object is the one thrown.
            Assert.True(ball.transform.Find("Rope Toy").gameObject.activeSelf);
            Assert.False(ball.transform.Find("Octopus Toy").gameObject.activeSelf);
            Assert.False(ball.GetComponent<MeshRenderer>().enabled);
            Do("wait 2", "click Rope Toy", "press Interact");
            // A favourite activity of "fetch" adds the heart bubble and the favorite sound to the
            // throw.
            Assert.Contains("Buddy (NORMAL): <3", Output);
            Assert.Contains("sound: Dog plays favorite", Output);
            // Kinematic stops physics from moving the ball again. After it is placed at (1, -1,
            // 1), one 0.02 step must return it exactly to Ball Spawn.
            ball.GetComponent<Rigidbody>().isKinematic = true;
            ball.transform.position = new Vector3(1, -1, 1);
            Do("wait 0.02");
            Assert.Equal(Named("Ball Spawn").transform.position, ball.transform.position);
            NoErrors();
        }

        [Fact]
        public void LockedBowlThenFeedingEmptiesItAndTicksFeed()
        {
            Start(2);
            FoodBowl bowl = Find<FoodBowl>();
            Do("wait 2", "click Food Bowl");
            // The first click comes before the bowl unlocks: only a thinking bubble appears and no
            // food bit shows. The same click 2.5 seconds later pours.
            Assert.Contains("LeftDialogue (THINKING): Let's get settled in first.", Output);
            Assert.False(bowl.foodBits[0].activeSelf);
            Do("wait 2.5", "click Food Bowl", "move 0 1 1");
            Assert.Contains("sound: Food Bowl plays kibble pour", Output);
            Assert.Contains("LeftDialogue (NORMAL): Dinner time, Buddy!", Output);
            Assert.Null(Named("Bowl Arrow"));
            // The move right after pouring leaves the player at z 0, so movement is blocked during
            // the pour; the Bowl Arrow is gone by then.
            Assert.Equal(0, Player.transform.position.z, 3);
            Assert.InRange(bowl.foodBits.Count(b => b.activeSelf), 2, 4);
            Do("wait 2.5");
            Assert.Contains("Buddy (NORMAL): <3", Output);
            // The dog sits at the bowl's eatPoint, but Feed stays unticked until every bit is
            // gone.
            Assert.True(Flat(Body.position, bowl.eatPoint.position) < 0.4f && Pose("sit"));
            Assert.False(Tasks.GetTaskStatus("Feed"));
            Do("wait 2");
            // All bits are hidden, so no "Not hungry" line appears. The bowl stops being
            // interactable once Feed ticks.
            Assert.True(bowl.foodBits.All(b => !b.activeSelf));
            Assert.Contains("Buddy (NORMAL): *munch munch*", Output);
            Assert.True(Tasks.GetTaskStatus("Feed"));
            Assert.False(bowl.interactable);
            Assert.DoesNotContain("Not hungry", Output);
            Do("wait 1");
            Assert.True(Flat(Body.position, InFront) < 0.4f);
            NoErrors();
        }

        [Fact]
        public void BowlEatsOnlyEatAmountAndSaysTheRestIsLeft()
        {
            Start(2);
            FoodBowl bowl = Find<FoodBowl>();
            // EmptyBowl is started directly with every bit shown and eatAmount 3. Two bits remain
            // after 1.1 seconds, so five bits minus three eaten. The leftovers bring the "Not
            // hungry" line, yet Feed still ticks.
            bowl.eatAmount = 3;
            bowl.foodBits.ForEach(b => b.SetActive(true));
            bowl.StartCoroutine(bowl.EmptyBowl());
            Do("wait 1.1");
            Assert.Equal(2, bowl.foodBits.Count(b => b.activeSelf));
            Assert.Contains("LeftDialogue (THINKING): Not hungry enough to finish it?", Output);
            Assert.True(Tasks.GetTaskStatus("Feed"));
        }

        [Fact]
        public void ShownTreatIsEatenThenTreatAndTheBonusAreDone()
        {
            Start(2);
            // The treat leaves the hand at once. The munch line comes only after 1.1 seconds, and
            // the Treat tick and Spoil toggle after 2 more.
            Do("wait 2", "press Treat");
            Assert.Contains("sound: Dog plays treat", Output);
            Assert.False(Player.treat.activeSelf);
            Assert.DoesNotContain("LeftDialogue (NORMAL): *munch munch*", Output);
            Do("wait 1.1");
            Assert.Contains("LeftDialogue (NORMAL): *munch munch*", Output);
            Assert.False(Tasks.GetTaskStatus("Treat"));
            Do("wait 2");
            Assert.True(Tasks.GetTaskStatus("Treat"));
            Assert.True(Named("Spoil").GetComponent<Toggle>().isOn);
            Assert.Contains("LeftDialogue (NORMAL): Who's a good dog? You are, Buddy!", Output);
            NoErrors();
        }

        [Fact]
        public void LeashWalksUnderBlackOnce()
        {
            Start(2);
            Do("wait 2", "click Leash");
            // The leash click enables the Walk cut scene. After 2.2 seconds the fader is fully
            // opaque, and the player's move has not shifted them from the Front Door.
            Assert.True(Named("Walk CutScene").GetComponent<CutScene>().enabled);
            Do("wait 2.2", "move 0 1 0.5");
            Assert.Equal(1, Named("Fader").GetComponent<Image>().color.a);
            Assert.Equal(Named("Front Door").transform.position, Player.transform.position);
            // The sun is turned to a y angle of -30, within 1 degree.
            Assert.True(Quaternion.Angle(Named("Sun").transform.rotation, Quaternion.Euler(0, -30, 0)) < 1f);
            Assert.False(Tasks.GetTaskStatus("Walk"));
            // Walk ticks only after the 5.5-second hold, when the fader alpha has dropped below 1.
            Do("wait 5.5");
            Assert.True(Tasks.GetTaskStatus("Walk"));
            Assert.True(Named("Fader").GetComponent<Image>().color.a < 1);
            // A second leash click starts no walk: the player is not moved to the door, and "leash
            // jingle" appears on exactly one output line.
            Do("move 0 1 0.5", "click Leash");
            Assert.NotEqual(Named("Front Door").transform.position, Player.transform.position);
            Assert.Single(Output.Split('\n'), l => l.Contains("leash jingle"));
            Assert.Contains("sound: Leash plays birdsong", Output);
            NoErrors();
        }

        [Fact]
        public void TaskListMatchesByNameAndUnlocksTheFinalTask()
        {
            // The saved name replaces <NAME> in task labels, as in "Pet Rex" and "Walk Rex twice".
            PersistentInfo.buddyName = "Rex";
            Start(2);
            TaskList tasks = Tasks;
            // The caption of a task is the Text on the second child of its toggle.
            Text Label(int i) => tasks.taskToggles[i].transform.GetChild(1).GetComponent<Text>();
            Assert.Equal("Pet Rex", Label(0).text);
            // CheckTask takes a name in any letter case, or an index; index 0 is Pet.
            tasks.CheckTask("fEtCh", true);
            tasks.CheckTask(0, true);
            Assert.True(tasks.GetTaskStatus("FETCH") && tasks.GetTaskStatus("pet"));
            Assert.False(tasks.GetTaskStatus("Nap"));
            // hideTask(1) makes the object named Fetch impossible to find by name; showTask(1)
            // restores it.
            tasks.hideTask(1);
            Assert.Null(Named("Fetch"));
            tasks.showTask(1);
            tasks.SetTask(4, "Walk <NAME> twice");
            Assert.Equal("Walk Rex twice", Label(4).text);
            tasks.CheckTask("Walk", true);
            // After ClearTask the label is empty and Walk no longer reads as done, even though it
            // was just ticked.
            tasks.ClearTask(4);
            Assert.Equal("", Label(4).text);
            Assert.False(tasks.GetTaskStatus("Walk"));
            foreach (string task in new[] { "Feed", "Treat" })
            {
                tasks.CheckTask(task, true);
            }
            // With Pet, Fetch, Feed and Treat ticked, Rest is still hidden and the Couch disabled;
            // ticking walk afterwards unlocks both.
            Assert.Null(Named("Rest"));
            Assert.False(Named("Couch").GetComponent<Couch>().enabled);
            tasks.CheckTask("walk", true);
            Assert.NotNull(Named("Rest"));
            Assert.True(Named("Couch").GetComponent<Couch>().enabled);
            // 10.1 seconds later the sun is at the same -30 angle as after a walk, and the dog is
            // within 0.4 of the Dog Bed.
            Do("wait 10.1");
            Assert.True(Quaternion.Angle(Named("Sun").transform.rotation, Quaternion.Euler(0, -30, 0)) < 1f);
            Assert.True(Flat(Body.position, Named("Dog Bed").transform.position) < 0.4f);
            NoErrors();
        }

        [Fact]
        public void LightSwitchCurtainsAndDrawer()
        {
            Start(2);
            // Slot 1 of the lamp holds the shade, whose _EMISSION keyword tracks the switch; the
            // slot is read again on every call.
            Material Shade() => Named("Lamp").GetComponent<MeshRenderer>().materials[1];
            Do("wait 2", "click Light Switch");
            Assert.Null(Named("Ceiling Light"));
            Assert.False(Shade().IsKeywordEnabled("_EMISSION"));
            Do("click Light Switch");
            Assert.NotNull(Named("Ceiling Light"));
            Assert.True(Shade().IsKeywordEnabled("_EMISSION"));
            // Clicking one curtain closes both. They end at local x -0.3 and 0.3, each scaled 0.6
            // wide.
            Do("click Curtain Left");
            Curtain[] curtains = Named("Window").GetComponentsInChildren<Curtain>();
            Assert.All(curtains, c => Assert.False(c.isOpen()));
            Assert.Equal(new[] { -0.3f, 0.3f }, curtains.Select(c => c.transform.localPosition.x));
            Assert.All(curtains, c => Assert.Equal(0.6f, c.transform.localScale.x));
            Vector3 shut = Named("Drawer").transform.position;
            Do("click Drawer");
            // The drawer slides 0.3 along z on the first click and returns to its shut z on the
            // second.
            Assert.Equal(0.3, Named("Drawer").transform.position.z - shut.z, 3);
            Do("click Drawer");
            Assert.Equal(shut.z, Named("Drawer").transform.position.z, 3);

            // With allowOff false the light stays on. The click sound count stays at 2 (off, then
            // on), so the blocked click plays no sound.
            Find<Lightswitch>().allowOff = false;
            Do("click Light Switch");
            Assert.NotNull(Named("Ceiling Light"));
            Assert.Equal(2, Output.Split('\n').Count(l => l.Contains("plays switch click")));
            NoErrors();
        }

        [Fact]
        public void CouchSeatsThePlayerAndEndsTheDay()
        {
            Start(2);
            Do("wait 2");
            // Ticking all five tasks lets the couch seat the player at Couch Seat despite the
            // move, and sends the dog to its bed.
            foreach (string task in new[] { "Pet", "Fetch", "Feed", "Treat", "Walk" })
            {
                Tasks.CheckTask(task, true);
            }
            Do("wait 1.5", "click Couch", "move 1 0 0.5");
            Assert.Equal(Named("Couch Seat").transform.position, Player.transform.position);
            Assert.True(Flat(Body.position, Named("Dog Bed").transform.position) < 0.4f);
            Do("wait 1");
            Assert.Contains("LeftDialogue (NORMAL): What a day. Time to rest.", Output);
            Do("wait 4.6");
            // After the rest line and 4.6 more seconds, the active scene is build index 3.
            Assert.Equal(3, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            NoErrors();
        }

        [Fact]
        public void WelcomeDialogueThenHintsWhileTasksAreOpen()
        {
            Start(2);
            // The welcome line appears within 0.04 seconds. The dog's Woof comes only after 2
            // seconds and the Bowl Arrow after 2 more.
            Do("wait 0.04");
            Assert.Contains("LeftDialogue (NORMAL): Welcome home, Buddy!", Output);
            Assert.DoesNotContain("Woof!", Output);
            Assert.Null(Named("Bowl Arrow"));
            Do("wait 2");
            Assert.Contains("Buddy (NORMAL): Woof!", Output);
            Do("wait 2");
            Assert.NotNull(Named("Bowl Arrow"));
            // The hall hint depends on Walk at the moment of moving: no hint while Walk is ticked,
            // a hint after a move back and forth once it is unticked.
            const string hall = "LeftDialogue (THINKING): Buddy still needs a walk. The leash hangs by the door.";
            Tasks.CheckTask("Walk", true);
            Do("move 0 -1 1");
            Assert.DoesNotContain(hall, Output);
            Tasks.CheckTask("Walk", false);
            Do("move 0 1 0.5", "move 0 -1 0.5");
            Assert.Contains(hall, Output);
            // The ball hint is absent after 17 seconds and present after 2 more.
            Do("wait 17");
            Assert.DoesNotContain("keeps looking at the ball", Output);
            Do("wait 2");
            Assert.Contains("LeftDialogue (THINKING): Buddy keeps looking at the ball...", Output);
            NoErrors();
        }

        [Fact]
        public void PauseStopsTimeAndContinueRestoresIt()
        {
            // A fresh Gamepad makes the rumble readings start at zero and belong to this test
            // alone.
            Gamepad.current = new Gamepad();
            Start(2);
            Do("wait 1.5", "press Pause");
            Assert.True(Named("Menu").activeSelf);
            // Pausing sets timeScale to 0, pauses audio, shows and frees the cursor, selects
            // Continue and stops rumble. Time.time then stays the same across a 2-second wait.
            Assert.Equal(0, Time.timeScale);
            Assert.True(AudioListener.pause);
            Assert.True(Cursor.visible && Cursor.lockState == CursorLockMode.None);
            Assert.Equal("Continue", EventSystem.current.currentSelectedGameObject.name);
            Assert.Equal(0, Gamepad.current.lowFrequency + Gamepad.current.highFrequency);
            float paused = Time.time;
            Do("wait 2");
            Assert.Equal(paused, Time.time);
            Do("press Pause");
            Assert.Null(Named("Menu"));
            Assert.Equal(1, Time.timeScale);
            Assert.False(AudioListener.pause || Cursor.visible);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            // The strongest low-frequency rumble over 60 steps of 0.02 seconds (1.2 seconds) must
            // be above zero, so the rumble resumes after unpausing.
            float strongest = 0;
            for (int i = 0; i < 60; i++)
            {
                Do("wait 0.02");
                strongest = Mathf.Max(strongest, Gamepad.current.lowFrequency);
            }
            Assert.True(strongest > 0);
            // Opening and closing the menu with Pet selected gives the selection back to Pet.
            Do("select Pet", "press Pause", "press Pause");
            Assert.Null(Named("Menu"));
            Assert.Equal("Pet", EventSystem.current.currentSelectedGameObject.name);
            Do("press Pause", "click Continue");
            Assert.Equal(1, Time.timeScale);
            Do("press Pause", "click Quit");
            Assert.True(Application.quitRequested);
            NoErrors();
        }

        [Fact]
        public void ProgramStopsReadingAtQuitAndAnswersBadNumbersWithUsage()
        {
            // Seven input lines: "move 1", "wait x" and "scene" each print the usage, three in
            // all. "wait 1" and "press Pause" run, and "click Quit" ends reading, so "show" is
            // never echoed.
            Console.SetIn(new StringReader("move 1\nwait x\nscene\nwait 1\npress Pause\nclick Quit\nshow\n"));
            Program.Main(new[] { "2" });
            string usage = "commands: click NAME";
            // Splitting on the usage text gives one more part than it has occurrences, hence the
            // minus 1.
            Assert.Equal(3, Output.Split(usage).Length - 1);
            Assert.EndsWith("Application.Quit" + Environment.NewLine, Output);
            Assert.DoesNotContain("> show", Output);
        }

        [Fact]
        public void HeartBeatsAndRumblesByDistanceAndRate()
        {
            Gamepad.current = new Gamepad();
            Start(2);
            Do("wait 2");
            Image icon = Named("Heart").GetComponent<Image>();
            HashSet<string> sprites = new HashSet<string>();
            float Strongest()
            {
                float most = 0;
                for (int i = 0; i < 40; i++)
                {
                    Do("wait 0.02");
                    sprites.Add(icon.sprite.name);
                    most = Mathf.Max(most, Gamepad.current.lowFrequency);
                }
                return most;
            }
            // Close to the dog, the strongest rumble lies between 0.15 and 0.3 and the icon shows
            // exactly two sprites. Sorting makes the check independent of the order they appear
            // in.
            Assert.InRange(Strongest(), 0.15f, 0.3f);
            Assert.Equal(new[] { "big heart", "little heart" }, sprites.OrderBy(s => s));
            // At z -20 the rumble drops to 0, so its strength depends on the distance to the dog.
            Player.transform.position = new Vector3(0, 0, -20);
            Assert.Equal(0, Strongest());

            // 150 holds for 1.5 seconds, and changeBPM() with no arguments returns to 80 at once.
            // changeBPM(130, 1) lasts one second: 130 at 0.9 seconds, 80 at 1.1.
            Heart.changeBPM(150);
            Do("wait 1.5");
            Assert.Equal(150, Heart.heartRate);
            Heart.changeBPM();
            Assert.Equal(80, Heart.heartRate);
            Heart.changeBPM(130, 1);
            Do("wait 0.9");
            Assert.Equal(130, Heart.heartRate);
            Do("wait 0.2");
            Assert.Equal(80, Heart.heartRate);
            // A smoothed change to 0 over 1 second wins over the 1.5-second pulse to 130: the rate
            // is 0 at 1.6 seconds, and the icon then shows a single sprite.
            Heart.changeBPM(130, 1.5f);
            Heart.changeBPMSmoothed(0, 1);
            Do("wait 1.6");
            Assert.Equal(0, Heart.heartRate);
            sprites.Clear();
            Strongest();
            Assert.Single(sprites);
            NoErrors();
        }

        [Fact]
        public void PlayerWalksUnlessFrozenAndClicksWithinReach()
        {
            Start(2);
            Do("move 0 1 0.5", "press Treat");
            // Moving forward 0.5 puts the player at z 2, and a treat press away from the dog still
            // shows the treat in hand.
            Assert.Equal(2, Player.transform.position.z, 2);
            Assert.True(Player.treat.activeSelf);
            Do("press Treat");
            Player.FreezeCharacter(true);
            Do("move 1 0 0.5");
            // While frozen, a sideways move leaves x at 0.
            Assert.Equal(0, Player.transform.position.x, 3);
            Player.FreezeCharacter(false);
            // From z -8 the ball is out of reach and the click leaves it unparented.
            Player.transform.position = new Vector3(0, 0, -8);
            GameObject ball = Named("Ball");
            Do("click Ball");
            Assert.Null(ball.transform.parent);
            Player.transform.position = Vector3.zero;
            // Back at the origin, neither click takes effect: the ball stays unparented and Pet
            // stays unticked.
            Do("wait 2", "click Ball", "click Dog");
            Assert.Null(ball.transform.parent);
            Assert.False(Tasks.GetTaskStatus("Pet"));
            NoErrors();
        }
    }
}
