/*
 * Plays whole fights through the `Harness` command lines and checks what the scene shows
 * afterwards. Each checked value comes from a named scene object, a tagged bar's x scale, a
 * fighter's `Animator` state, the one-shot clips an `AudioSource` has played, or the pad motor
 * values `GamePad.Motors` reads back. A test first builds a match with `QuickMatch`,
 * `PlayerVersusPlayer` or `Training`, then calls `UntilFight` before any input is meant to count.
 * It then alternates "press", "hold" and "wait" commands with single `Engine.Frame` steps. Bars
 * are often set directly with `SetBar` to reach a knock-out or a low-health case in one hit.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

namespace Tests
{
    // A stage, its fighters and a whole offline match.
    public class FightTests : Harness
    {
        /// <summary>
        /// Returns the first text component with that name; `First` throws if none exists.
        /// </summary>
        static TextMeshProUGUI Text(string name) => Find<TextMeshProUGUI>(name);
        /// <summary>
        /// Unlike `Active`, this also finds inactive objects, so it checks only that a spawned
        /// clone exists.
        /// </summary>
        static bool Exists(string name) => Engine.Components<Transform>().Any(t => t.name == name);
        static Vector3 Position(string name) => Object(name).transform.position;

        [Fact]
        public void FightersSpawnAtTheirStartPointsWithTheirNames()
        {
            // Player 1 picks character 0 and the CPU picks 1 on the first stage; their names on
            // screen must be Kenji and Mara.
            QuickMatch(0, 1);
            Assert.Equal(Position("P1StartPoint").x, P1.transform.position.x);
            Assert.Equal(Position("P2StartPoint").x, P2.transform.position.x);
            Assert.Equal("Kenji", Text("player1Name").text);
            Assert.Equal("Mara", Text("player2Name").text);
            // Only player 2 is CPU-driven in a quick match, so its AI component is enabled and
            // player 1's is not.
            Assert.False(P1.GetComponent<ArtificialInteligence>().enabled);
            Assert.True(P2.GetComponent<ArtificialInteligence>().enabled);
            Assert.False(Active("P1NickName"));
        }

        [Fact]
        public void RoundOpensWithBothIntrosReadyAndFightThenTheClockRuns()
        {
            // N is pressed on every intro frame below, so a LightPunch seen before `playersMove`
            // turns true would mean input got through during the intro.
            PlayerVersusPlayer(0);
            var camera = Object("Main Camera").transform;
            bool p1Intro = false, p2Intro = false, ready = false;
            for (int i = 0; i < 1200 && !RoundManager.playersMove; i++)
            {
                Do("press N");
                Assert.NotEqual("LightPunch", State(P1));
                // Each intro is recognised by the fighter's Intro state together with the camera
                // sitting at that fighter's first intro point on x; the flags latch, so any one
                // frame is enough.
                p1Intro |= State(P1) == "Intro" && camera.position.x == P1.GetComponent<PlayerCharacteristics>().cameraIntroPosition1.position.x;
                p2Intro |= State(P2) == "Intro" && camera.position.x == P2.GetComponent<PlayerCharacteristics>().cameraIntroPosition1.position.x;
                ready |= Active("readyBanner");
            }
            Assert.True(p1Intro && p2Intro && ready);
            // After 2.5 more seconds of fighting, the clock text reads 57 and N now gives
            // LightPunch.
            Do("wait 2.5", "press N");
            Assert.Equal("57", Text("timeText").text);
            Assert.Equal("LightPunch", State(P1));
        }

        [Fact]
        public void KeyboardMovesAttacksCombosSpecialsAndRunning()
        {
            Training(0);
            UntilFight();
            // Holding Horizontal 1 walks forward, and N while still holding gives SpecialMove1
            // instead of a plain attack.
            Do("hold Horizontal 1", "wait 0.1");
            Assert.Equal("WalkFoward", State(P1));
            Do("press N");
            Assert.Equal("SpecialMove1", State(P1));
            // Vertical 1 gives WalkLeft here, and K pressed while it is still held gives
            // SpecialMove11.
            Do("hold Horizontal 0", "wait 0.7", "hold Vertical 1", "wait 0.1");
            Assert.Equal("WalkLeft", State(P1));
            Do("wait 0.5", "press K");
            Assert.Equal("SpecialMove11", State(P1));
            Do("hold Vertical -1", "wait 0.6", "press M");
            Assert.Equal("CrouchLightKick", State(P1));
            Do("hold Vertical 0", "wait 0.6");
            // J pressed four times, 0.45 s apart, must step through Punch1 to Punch4 in order.
            foreach (var hit in new[] { "Punch1", "Punch2", "Punch3", "Punch4" })
            {
                Do("press J");
                Assert.Equal(hit, State(P1));
                Do("wait 0.45");
            }
            // After a pause, J starts the chain again, and J with Vertical 1 held ends it in
            // FinishUp.
            Do("wait 0.5", "press J", "wait 0.45", "hold Vertical 1", "press J");
            Assert.Equal("FinishUp", State(P1));
            Do("hold Vertical 0", "wait 1.3", "press K", "wait 0.45", "press K");
            Assert.Equal("Kick2", State(P1));
            // Two forward taps, each 0.1 s long with a 0.05 s release between them, start a Run; J
            // during the run gives FlyingPunch.
            Do("wait 0.6", "hold Horizontal 1", "wait 0.1", "hold Horizontal 0", "wait 0.05", "hold Horizontal 1", "wait 0.1");
            Assert.Equal("Run", State(P1));
            Do("press J");
            Assert.Equal("FlyingPunch", State(P1));
        }

        [Fact]
        public void PadButtonsFollowTheJoystickName()
        {
            // The same button 0 gives a different move for each joystick name, so `Start` rebuilds
            // the game for each name.
            foreach (var (pad, move) in new[] { ("XBOX 360 For Windows", "Kick1"), ("Wireless Controller", "Punch1"), ("Twin USB Joystick", "LightPunch") })
            {
                Start();
                Do("pads " + pad);
                Training(0);
                UntilFight();
                Do("press Joy1-button 0");
                Assert.Equal(move, State(P1));
            }

            Start();
            // With three pads listed, button 3 on the second joystick leaves player 2 Idle, but
            // the same button on the third makes it LightPunch.
            PlayerVersusPlayer(0, "XBOX 360 For Windows;XBOX 360 For Windows;XBOX 360 For Windows");
            UntilFight();
            Do("press Joy2-button 3");
            Assert.Equal("Idle", State(P2));
            Do("press Joy3-button 3");
            Assert.Equal("LightPunch", State(P2));
        }

        [Fact]
        public void HitDamagesReactsSoundsFillsTheSuperBarAndTheRedBarFollows()
        {
            PlayerVersusPlayer(0);
            UntilFight();
            Do("press N", "wait 0.3");
            // One N hit leaves player 2 at 0.96, that is 1 − 0.04, compared to 3 decimals.
            Assert.Equal(0.96f, Bar("P2Health"), 3);
            Assert.Equal("Hit1", State(P2));
            Assert.True(Heard(P1, "hitSound1") && Heard(P2, "takeHitSound"));
            Assert.True(Exists("hitParticle1(Clone)"));
            // The same hit fills player 1's super bar to 0.024.
            Assert.Equal(0.024f, Bar("P1SuperBar"), 3);
            Do("wait 2");
            // The red bar still shows full health 2 s after the hit and has reached 0.96 after 3
            // more seconds.
            Assert.Equal(1f, Bar("P2RedHealth"));
            Do("wait 3");
            Assert.Equal(0.96f, Bar("P2RedHealth"), 2);

            // From 0.99, one more hit's 0.024 carries the bar past 1, which must play the full-bar
            // sound and make the bar fully opaque.
            SetBar("P1SuperBar", 0.99f);
            Do("press N", "wait 0.3");
            Assert.True(Heard(P1, "fullSpecialBarSound"));
            Assert.Equal(1f, Object("P1SuperBar").GetComponent<UnityEngine.UI.Image>().color.a);
        }

        [Fact]
        public void BlocksStopHitsExceptLowOnStandingUpOnCrouchingAndSuper()
        {
            PlayerVersusPlayer(0);
            UntilFight();
            // Player 2 holds Horizontal2 1, and player 1's N then does no damage, puts player 2 in
            // a BlockReact state and plays the block sound.
            Do("hold Horizontal2 1", "press N", "wait 0.3");
            Assert.Equal(1f, Bar("P2Health"));
            Assert.StartsWith("BlockReact", State(P2));
            Assert.True(Heard(P1, "blockSound"));
            // A crouching M gets through the standing block: 1 − 0.05 = 0.95.
            Do("wait 0.5", "hold Vertical -1", "press M", "wait 0.3", "hold Vertical 0");
            Assert.Equal(0.95f, Bar("P2Health"), 3);

            // With player 2 crouch-blocking, N does nothing, but Horizontal −1 with J gives
            // SpecialMove6, which must take health below 0.95.
            Do("hold Horizontal2 0", "hold Vertical2 -1", "wait 0.8", "press N", "wait 0.3");
            Assert.Equal(0.95f, Bar("P2Health"), 3);
            Do("wait 0.5", "hold Horizontal -1", "press J", "wait 0.3", "hold Horizontal 0");
            Assert.Equal("SpecialMove6", State(P1));
            Assert.True(Bar("P2Health") < 0.95f);

            Do("hold Vertical2 0", "hold Horizontal2 1", "wait 1.5");
            // Player 1's health is set to 0.2 before pressing O, the same setup used below before
            // a super; against a standing block this gives BlockBreak with no change to player 2's
            // health.
            SetBar("P1Health", 0.2f);
            float health = Bar("P2Health");
            Do("press O", "wait 0.3");
            Assert.Equal("BlockBreak", State(P2));
            Assert.Equal(health, Bar("P2Health"));
        }

        [Fact]
        public void ThrowAndSuperConfirmWithSlowMotionAndTheHeavyHitParticle()
        {
            PlayerVersusPlayer(0);
            UntilFight();
            // L next to a blocking player 2 still lands, giving ThrowReaction on player 2 and
            // ThrowConfirm on player 1.
            Do("hold Horizontal2 1", "press L", "wait 0.3");
            Assert.Equal("ThrowReaction", State(P2));
            Assert.Equal("ThrowConfirm", State(P1));

            Do("hold Horizontal2 0", "wait 1.5");
            SetBar("P1Health", 0.2f);
            // a quick super: its move lock is over before its hit, then the confirm holds player 1 until the super attack
            P1.GetComponent<HitBoxManager>().superTime = 0.1f;
            bool slow = false, acted = false;
            Do("press O");
            for (int i = 0; i < 200; i++)
            {
                // N is pressed only while the confirm holds both fighters, so `acted` turning true
                // would mean player 1 escaped the lock.
                if (State(P2) == "SuperHit" && State(P1) == "Super") Do("press N");
                else Engine.Frame();
                // `slow` latches if any frame runs with the time scale under 0.01; by the end the
                // scale must be back to 1 and `p1Super` cleared.
                slow |= Time.timeScale < 0.01f;
                acted |= State(P1) == "LightPunch";
            }
            Assert.True(slow);
            Assert.False(acted);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Script<RoundManager>().p1Super);
            Assert.True(Exists("hitParticle3(Clone)"));
            // Expected health after the throw and the super: 1 − 0.08 − 0.1 − 0.2 − 0.2 = 0.42, to
            // 3 decimals.
            Assert.Equal(1 - 0.08f - 0.1f - 5 * 0.04f - 0.2f, Bar("P2Health"), 3);
        }

        [Fact]
        public void AirHitsJuggleComboBreakAndAKnockOutDies()
        {
            PlayerVersusPlayer(0);
            UntilFight();
            // Player 2 presses button 3 with Vertical2 held up and releases the stick in the same
            // step, and that lands an AirHit on player 1.
            Do("hold Vertical2 1", "press Joy2-button 3", "hold Vertical2 0", "wait 0.3");
            Assert.Equal("AirHit", State(P1));
            // Each further button 3 while player 1 is in the air advances the juggle: AirHit1,
            // then AirHit2.
            Do("wait 0.15", "press Joy2-button 3", "wait 0.3");
            Assert.Equal("AirHit1", State(P1));
            Do("wait 0.35", "press Joy2-button 3", "wait 0.3");
            Assert.Equal("AirHit2", State(P1));
            // The fourth air hit, again with Vertical2 up, must give ComboBreakHit rather than
            // AirHit3.
            Do("wait 0.35", "hold Vertical2 1", "press Joy2-button 3", "hold Vertical2 0", "wait 0.3");
            Assert.Equal("ComboBreakHit", State(P1));

            Do("wait 2");
            // At 0.03, one button 3 hit knocks player 1 out into Die and plays its die sound.
            SetBar("P1Health", 0.03f);
            Do("press Joy2-button 3", "wait 0.3");
            Assert.Equal("Die", State(P1));
            Assert.True(Heard(P1, "dieSound"));

            // a killing blow in player 2's super: no die sound, and its hit sound once
            UntilFight();
            SetBar("P1Health", 0.03f);
            SetBar("P2Health", 0.2f);
            // The clip count is taken before the super, so clips played in earlier rounds do not
            // affect the check.
            int hits = P2.GetComponent<AudioSource>().oneShots.Count(c => c.name == "hitSound2");
            Do("press Joy2-button 4", "wait 0.3");
            Assert.Equal(0f, Bar("P1Health"));
            Assert.Equal(hits + 1, P2.GetComponent<AudioSource>().oneShots.Count(c => c.name == "hitSound2"));
        }

        [Fact]
        public void KnockOutsEndTheMatchWithTheVictoryPoseAndPlayAgainCountsWins()
        {
            PlayerVersusPlayer(0);
            // Each of the three rounds is won by one N hit on 0.03 health while player 1 is
            // untouched, so each also shows the perfect banner and marks victory point 1, 2 and 3
            // in turn.
            for (int round = 1; round <= 3; round++)
            {
                UntilFight();
                SetBar("P2Health", 0.03f);
                Do("press N", "wait 0.5");
                Assert.True(Active("p1VictoryPoint" + round));
                Assert.True(Active("perfectBanner"));
                Do("wait 2");
                Assert.Equal("StayDown", State(P2));
            }
            var camera = Object("Main Camera").transform;
            bool pose = false;
            // The pose is looked for frame by frame over up to 600 frames: the Victory state with
            // the camera at the victory point on z.
            for (int i = 0; i < 600; i++) { Engine.Frame(); pose |= State(P1) == "Victory" && camera.position.z == P1.GetComponent<PlayerCharacteristics>().cameraVictoryPosition1.position.z; }
            Assert.True(pose);
            Assert.Equal("Kenji Win", Text("p1WinBanner").text);
            Assert.True(Active("player1WinText") && Active("player2LoseText") && Active("offlinePlayAgainPanel"));
            Assert.Equal("Wins: 1", Text("player1VictoryNumberText").text);

            // Play again must hide the panel and the round points, and the next round starts
            // player 2 at full health.
            Do("click RoundManager.CallPlayAgain");
            Assert.False(Active("offlinePlayAgainPanel") || Active("p1VictoryPoint1"));
            UntilFight();
            Assert.Equal(1f, Bar("P2Health"));
        }

        [Fact]
        public void RoundWinnerBannerKnockOutTimeOverAndDoubleKnockOut()
        {
            PlayerVersusPlayer(0);
            UntilFight();
            // Player 1 is at 0.5 when the knock-out lands, so the K.O. banner shows and the
            // perfect banner does not.
            SetBar("P1Health", 0.5f);
            SetBar("P2Health", 0.03f);
            Do("press N", "wait 0.5");
            Assert.True(Active("KOBanner") && !Active("perfectBanner"));

            UntilFight();
            SetBar("P1Health", 0.5f);
            SetBar("P2Health", 0.8f);
            // With 0.5 s left, time runs out within the 1 s wait; player 2 leads 0.8 to 0.5, so it
            // takes the round and the banner names it.
            Script<RoundManager>().time = 0.5f;
            Do("wait 1");
            Assert.True(Active("timeUpBanner"));
            Do("wait 3");
            Assert.True(Active("p2VictoryPoint1"));
            Assert.Equal("Player2 Win", Text("p2WinBanner").text);

            UntilFight();
            // Health is left as the new round sets it, so time-up is a draw; with one win each,
            // both fighters gain their second point.
            Script<RoundManager>().time = 0.5f;
            Do("wait 4");
            Assert.True(Active("p1VictoryPoint2") && Active("p2VictoryPoint2"));
            // the double K.O. starts the next round once: one Ready
            var announcer = Object("RoundManager").GetComponent<AudioSource>();
            int readies = announcer.oneShots.Count(c => c.name == "ready");
            UntilFight();
            Assert.Equal(readies + 1, announcer.oneShots.Count(c => c.name == "ready"));
        }

        [Fact]
        public void CpuAttacksBlocksCrouchBlocksAndBreaksOutOfALongBlock()
        {
            // Difficulty "3" is passed explicitly; the CPU must answer a crouching M with
            // CrouchBlock.
            QuickMatch(0, 1, "3");
            UntilFight();
            Do("hold Vertical -1", "press M", "hold Vertical 0");
            Assert.Equal("CrouchBlock", State(P2));

            Start();
            QuickMatch(0, 1, "3");
            UntilFight();
            string[] attacks = { "LightPunch", "LightKick", "CrouchKick", "CrouchLightKick", "CrouchPunch", "ThrowAttempt" };
            bool brokeOut = false;
            for (int i = 0; i < 200; i++)
            {
                // N and M alternate every 25 frames (N at 0, 50, 100…, M at 25, 75…), and the CPU
                // must take no damage before frame 170.
                if (i % 25 == 0) Do(i % 50 == 0 ? "press N" : "press M");
                else Engine.Frame();
                if (i < 170) Assert.Equal(1f, Bar("P2Health"));
                // Breaking out means player 2 reaching any of the listed attack states at some
                // frame.
                brokeOut |= attacks.Contains(State(P2));
            }
            Assert.True(brokeOut);
        }

        [Fact]
        public void CpuWalksOrRunsInWhenFarAndAttacksMoreOftenWhenHarder()
        {
            QuickMatch(0, 1, "3");
            UntilFight();
            // At x 1.2 the CPU walks forward within 0.1 s; moved back to x 3, it is running within
            // 0.7 s.
            P2.transform.position = new Vector3(1.2f, 0, 0);
            Do("wait 0.1");
            Assert.Equal("WalkFoward", State(P2));
            P2.transform.position = new Vector3(3, 0, 0);
            Do("wait 0.7");
            Assert.Equal("Run", State(P2));

            // Counts how often the CPU enters a new state that is neither Idle nor a walk over 600
            // frames; player 1 is healed every frame so the round cannot end.
            int Attacks(string difficulty)
            {
                Start();
                QuickMatch(0, 1, difficulty);
                UntilFight();
                int starts = 0;
                string last = "Idle";
                for (int i = 0; i < 600; i++)
                {
                    Engine.Frame();
                    SetBar("P1Health", 1);
                    if (State(P2) != last && State(P2) != "Idle" && !State(P2).StartsWith("Walk")) starts++;
                    last = State(P2);
                }
                return starts;
            }
            // The run at difficulty "0.3" must start at least three more such states than the run
            // at "3".
            Assert.True(Attacks("0.3") > Attacks("3") + 2);
        }

        [Fact]
        public void CameraFollowsTheMiddlePullsBackAndTakesTheSuperPosition()
        {
            PlayerVersusPlayer(0);
            UntilFight();
            Do("wait 0.1");
            var camera = Object("Main Camera").transform;
            // The centre marker starts at x 0 and follows to 1.2 when player 2 stands at x 3,
            // while the camera pulls back by more than 2 on z.
            Assert.Equal(0, Position("CenterPosition").x, 3);
            float near = camera.position.z;
            P2.transform.position = new Vector3(3, 0, 0);
            Do("wait 0.1");
            Assert.Equal(1.2f, Position("CenterPosition").x, 3);
            Assert.True(camera.position.z < near - 2);

            P2.transform.position = Position("P2StartPoint");
            // With player 1 at 0.2, O starts a super, and the camera must reach the super-attack
            // point on x while player 1 is in SuperAttack.
            SetBar("P1Health", 0.2f);
            Do("press O");
            bool superView = false;
            for (int i = 0; i < 200; i++) { Engine.Frame(); superView |= camera.position.x == P1.GetComponent<PlayerCharacteristics>().cameraSuperAttackPosition.position.x && State(P1) == "SuperAttack"; }
            Assert.True(superView);
        }

        [Fact]
        public void WallBounceGroundFallHelicopterAndProps()
        {
            PlayerVersusPlayer(0);
            UntilFight();
            // K, then K again 0.45 s later, sends player 2 into WallBounce with the bounce and
            // fall sounds and particles.
            Do("press K", "wait 0.45", "press K", "wait 0.3");
            Assert.Equal("WallBounce", State(P2));
            Assert.True(Heard(P2, "bounceSound") && Exists("wallBounceParticle(Clone)"));
            Assert.True(Heard(P2, "downSound") && Exists("downParticle(Clone)"));

            var helicopter = Object("Helicopter").transform;
            int turns = 0;
            float heading = helicopter.forward.x;
            // Over 1200 frames the helicopter must stay within ±8.6 on x; a turn is counted each
            // time the sign of `forward.x` flips, and at least two are needed.
            for (int i = 0; i < 1200; i++)
            {
                Engine.Frame();
                Assert.InRange(helicopter.position.x, -8.6f, 8.6f);
                if (helicopter.forward.x * heading < 0) { turns++; heading = helicopter.forward.x; }
            }
            Assert.True(turns >= 2);
            var windmill = Object("Windmill").transform;
            var before = windmill.rotation;
            Do("wait 1");
            Assert.NotEqual(before.z, windmill.rotation.z);
        }

        [Fact]
        public void MirrorMatchRecoloursPlayerTwoLowHealthGlowsAndTheHeadLooks()
        {
            // Player 1 picks 5 and player 2 takes the character under its cursor (also 5); the
            // copy on player 2 is recoloured, so its red channel is 0.8 while player 1 keeps green
            // at 1.
            PlayerVersusPlayer(5);
            UntilFight();
            var p2Body = P2.GetComponent<PlayerCharacteristics>().playerMeshObjects[0].GetComponent<SkinnedMeshRenderer>();
            var p1Body = P1.GetComponent<PlayerCharacteristics>().playerMeshObjects[0].GetComponent<SkinnedMeshRenderer>();
            Assert.Equal(0.8f, p2Body.materials[0].color.r);
            Assert.Equal(1f, p1Body.materials[0].color.g);

            Do("wait 0.1");
            var head = P1.GetComponent<Animator>();
            // The head look-at aims fully at 1.5 above player 2's y.
            Assert.Equal(1f, head.lookAtWeight);
            Assert.Equal(P2.transform.position.y + 1.5f, head.lookAtPosition.y);
            Assert.False(P1.GetComponent<PlayerCharacteristics>().meshEffect.activeSelf);
            // The mesh effect stays off at full health and turns on within 0.1 s once health is
            // 0.2.
            SetBar("P1Health", 0.2f);
            Do("wait 0.1");
            Assert.True(P1.GetComponent<PlayerCharacteristics>().meshEffect.activeSelf);
        }

        [Fact]
        public void ParticlesAndWeaponFollowTheAnimationsAndBodyBoxesTheStance()
        {
            PlayerVersusPlayer(0);
            UntilFight();
            // J shows the right-hand particle without the weapon; Horizontal 1 with N then shows
            // the weapon.
            Do("press J", "wait 0.05");
            var looks = P1.GetComponent<ShowParticleAndWeapon>();
            Assert.True(looks.rightHandParticle.activeSelf && !looks.weapon.activeSelf);
            Do("wait 0.6", "hold Horizontal 1", "press N", "hold Horizontal 0", "wait 0.05");
            Assert.True(looks.weapon.activeSelf);

            var boxes = P2.GetComponent<HitBoxManager>();
            // Player 2's crouch swaps the stand box for the crouch box, and the second K of a K-K
            // string puts player 2 on the low box.
            Do("hold Vertical2 -1", "wait 0.6", "press N", "wait 0.05");
            Assert.True(boxes.crouchBox.activeSelf && !boxes.standBox.activeSelf);
            Do("hold Vertical2 0", "wait 0.8", "press K", "wait 0.45", "press K", "wait 0.25");
            Assert.True(boxes.lowBox.activeSelf && !boxes.standBox.activeSelf);

            // player 2 has no weapon: its hand still shows its particle
            Do("wait 3", "press Joy2-button 3", "wait 0.05");
            var unarmed = P2.GetComponent<ShowParticleAndWeapon>();
            Assert.True(unarmed.rightHandParticle.activeSelf && !unarmed.weapon.activeSelf);
        }

        [Fact]
        public void PadsRumbleOnHitsAndFallsAndStopWhilePaused()
        {
            PlayerVersusPlayer(0);
            UntilFight();
            // A hit on player 2 sets pad Two's motors to 0.5/0.5 and leaves pad One at rest; 0.5 s
            // later pad Two is back to 0.
            Do("press N", "wait 0.2");
            Assert.Equal((0.5f, 0.5f), GamePad.Motors(PlayerIndex.Two));
            Assert.Equal((0f, 0f), GamePad.Motors(PlayerIndex.One));
            Do("wait 0.5");
            Assert.Equal((0f, 0f), GamePad.Motors(PlayerIndex.Two));

            Do("wait 0.2", "press Joy2-button 3", "wait 0.2");
            Assert.Equal((0.5f, 0.5f), GamePad.Motors(PlayerIndex.One));
            // Cancel2 pauses with a time scale of 0, and player 1's rumble must still stop within
            // 0.1 s.
            Do("press Cancel2");
            Assert.Equal(0, Time.timeScale);
            Do("wait 0.1");
            Assert.Equal((0f, 0f), GamePad.Motors(PlayerIndex.One));
        }
    }
}
