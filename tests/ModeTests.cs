/*
 * Drives the game through scripted steps (presses, clicks, waits and frame stepping) and checks
 * the offline modes: an arcade run from its first stage to the credits, a lost arcade run, free
 * training against the Maniquin, the thirty-lesson tutorial with its own pause panel, and the
 * general pause menu. Each test sets up a mode and waits for the fight with UntilFight. It then
 * moves the state along by setting health or super bars directly, so a single attack or throw
 * decides a round. Some tests write static fields such as TuturialMode.currentAttackID before the
 * next lesson is called, which reaches that lesson without playing through the earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The arcade run, free training, the tutorial and the pause menu.
    public class ModeTests : Harness
    {
        /// <summary>
        /// Looks up a TextMeshPro label by object name; every text assertion below reads the label
        /// through this.
        /// </summary>
        static TextMeshProUGUI Text(string name) => Find<TextMeshProUGUI>(name);

        /// <summary>
        /// Sets the round count to 1 in the game settings first, so one won round clears each
        /// arcade stage. It then leaves the settings with two Cancel2 presses and starts arcade at
        /// difficulty 2 with character 0; the last wait covers the first stage's load.
        /// </summary>
        void Arcade() => Do("press Submit", "wait 1", "click Menu.MainMenuToOptions", "click Menu.OptionsToGameSettings", "click Configurations.SetRoundNumber 1",
            "press Cancel2 MenuPause", "press Cancel2 MenuPause", "click Menu.MainMenuToOffline",
            "click Menu.OfflineToArcadeDifficult", "click Menu.SetDifficult 2", "click CharacterSelect.SelectCharacter 0", "wait 11");

        // A throw goes through the CPU's block: it ends the round when the CPU is nearly out.
        void WinTheRound()
        {
            UntilFight();
            SetBar("P2Health", 0.05f);
            Do("press L");
        }

        /// <summary>
        /// Steps frames until the scene name differs from the starting one, then steps one frame
        /// more. After 2400 frames it gives up without failing, so a scene that never changes is
        /// caught by the caller's next assertions instead.
        /// </summary>
        void UntilSceneChanges()
        {
            string scene = Engine.SceneName;
            for (int i = 0; i < 2400 && Engine.SceneName == scene; i++) Engine.Frame();
            Engine.Frame();
        }

        [Fact]
        public void ArcadeRunGoesThroughNewStagesAndOpponentsToX9AndTheCredits()
        {
            Arcade();
            var stages = new List<string>();
            var opponents = new List<string>();
            for (int stage = 1; stage <= 8; stage++)
            {
                // The first seven stages are labelled by number and the eighth is the final one:
                // stage 3 reads Stage 3, while stage 8 reads Final Stage.
                Assert.Equal(stage < 8 ? "Stage " + stage : "Final Stage", Text("stageText").text);
                // The AI level starts at 2 and drops by five percent per stage, checked to three
                // decimals: stage 1 gives 2, stage 3 gives 2 × 0.9025 = 1.805, and stage 8 gives 2
                // × 0.95^7 ≈ 1.397.
                Assert.Equal(2 * Math.Pow(0.95, stage - 1), Menu.AILevel, 3);
                stages.Add(Engine.SceneName);
                opponents.Add(Text("player2Name").text);
                WinTheRound();
                // After the eighth win no scene change is awaited, because the run goes on to the
                // credits checked below.
                if (stage < 8) UntilSceneChanges();
            }
            // Eight distinct scenes and eight distinct names mean no stage or opponent repeats,
            // and X9 is both the last stage scene and the last opponent.
            Assert.Equal(8, stages.Distinct().Count());
            Assert.Equal("X9", stages.Last());
            Assert.Equal(8, opponents.Distinct().Count());
            Assert.Equal("X9", opponents.Last());
            Assert.DoesNotContain("Kenji", opponents);

            // Waits up to 1200 frames for the credits. During them the player object is gone, the
            // scenery is hidden, and only the credit music plays.
            for (int i = 0; i < 1200 && !Active("creditsPanel"); i++) Engine.Frame();
            Assert.True(Active("creditsPanel"));
            Assert.True(Find<AudioSource>("CreditMusic").isPlaying && !Find<AudioSource>("StageMusic").isPlaying);
            Assert.Null(P1);
            Assert.False(Active("Scenery"));
            // Cancel2 leaves the credits for the Menu scene.
            Do("press Cancel2", "wait 0.1");
            Assert.Equal("Menu", Engine.SceneName);
        }

        [Fact]
        public void ArcadeLossShowsPlayAgainAndLeavingResetsTheRun()
        {
            Arcade();
            UntilFight();
            // P1 is left at 1% health with no scripted input; the loop waits up to 1200 frames for
            // the play-again panel that the loss brings up.
            SetBar("P1Health", 0.01f);
            for (int i = 0; i < 1200 && !Active("offlinePlayAgainPanel"); i++) Engine.Frame();
            Assert.True(Active("offlinePlayAgainPanel"));
            // A loss does not advance the stage number, and the arcade panel's
            // back-to-character-select button is disabled.
            Assert.Equal(1, Menu.arcadeStageNumber);
            Assert.False(Find<UnityEngine.UI.Button>("arcadeBackToCharacterSelectButton").interactable);

            Do("click MenuPause.BackToMainMenu", "click MenuPause.ConfirmBackToMainMenu", "wait 0.1");
            Assert.Equal("Menu", Engine.SceneName);
            // Leaving through the confirmed main-menu path zeroes every entry of both static
            // position arrays, so the next run starts from the beginning.
            Assert.All(ArcadeModeManager.stagePosition, p => Assert.Equal(0, p));
            Assert.All(ArcadeModeManager.characterPositions, p => Assert.Equal(0, p));
        }

        [Fact]
        public void FreeTrainingRefillsTheManiquinShowsInfinityAndKeepsTheSuper()
        {
            Training(0);
            UntilFight();
            Do("wait 0.1");
            // In free training the clock shows infinity and the opponent is the Maniquin.
            Assert.Equal("∞", Text("timeText").text);
            Assert.Equal("Maniquin", Text("player2Name").text);
            // A J press lowers the Maniquin's health; three seconds later it is back to exactly
            // full.
            Do("press J", "wait 0.3");
            Assert.True(Bar("P2Health") < 1);
            Do("wait 3");
            Assert.Equal(1f, Bar("P2Health"));

            // With P1 at 20% health, O gives the Super state, and a second O press three seconds
            // later is checked to give it again.
            SetBar("P1Health", 0.2f);
            Do("press O");
            Assert.Equal("Super", State(P1));
            Do("wait 3", "press O");
            Assert.Equal("Super", State(P1));
        }

        [Fact]
        public void TutorialInstructsCountsSucceedsOnTheInstructedAttackAndFinishes()
        {
            Training(0, tutorial: true);
            UntilFight();
            // Lesson 1 asks for a light punch, and the counter reads 1 of 30.
            Assert.Equal("Press LP -- Light Punch --", Text("currentInstructionText").text);
            Assert.Equal("Tuturial: 1/30", Text("currentInstructionNumberText").text);
            // After M the lesson ID is still 1. Only the N press that follows raises the success
            // banner and its sound, and one second later the counter moves to 2 of 30.
            Do("press M", "wait 0.5");
            Assert.Equal(1, TuturialMode.currentAttackID);
            Do("wait 0.3", "press N", "wait 0.3");
            Assert.True(Active("successesBanner"));
            Assert.True(Heard(Object("TuturialMode"), "success"));
            Do("wait 1");
            Assert.Equal("Tuturial: 2/30", Text("currentInstructionNumberText").text);

            // Here the click is refused because the tutorial's button is not on screen, and the
            // refusal text lands in screen. After another Cancel2 and the next fight, Cancel2 does
            // open the tutorial pause panel.
            Do("press Cancel2", "click TuturialMode.CallNextTuturial");
            Assert.Contains("no button on screen does that", screen.Last());
            Do("press Cancel2");
            UntilFight();
            Do("press Cancel2");
            Assert.True(Active("tuturialModeMenuPausePanel"));
            // Next from the tutorial pause panel moves lesson 2 to lesson 3, the crouching light
            // punch, and restores time scale 1. Prev then goes back from 3 to 2.
            Do("click TuturialMode.CallNextTuturial");
            Assert.Equal("Hold ↓ + LP -- Crouch Light Punch --", Text("currentInstructionText").text);
            Assert.Equal(1, Time.timeScale);
            UntilFight();
            Do("press Cancel2", "click TuturialMode.PrevTuturial");
            Assert.Equal("Tuturial: 2/30", Text("currentInstructionNumberText").text);

            // An ID of 29 makes Next open the 30th and last lesson, the throw. After the throw and
            // 4.5 seconds the finished panel shows with time stopped, and Start Over returns the
            // counter to 1 of 30 and hides the panel.
            TuturialMode.currentAttackID = 29;
            UntilFight();
            Do("press Cancel2", "click TuturialMode.CallNextTuturial");
            Assert.Equal("Press Throw Button -- Throw --", Text("currentInstructionText").text);
            UntilFight();
            Do("press L", "wait 4.5");
            Assert.True(Active("TuturialFinishedPanel"));
            Assert.Equal(0, Time.timeScale);
            Do("click TuturialMode.StartOverTheTuturial");
            Assert.Equal("Tuturial: 1/30", Text("currentInstructionNumberText").text);
            Assert.False(Active("TuturialFinishedPanel"));
        }

        [Fact]
        public void TutorialManiquinBlocksWhereToldAndTheSuperLessonGivesALowHealth()
        {
            Training(0, tutorial: true);
            foreach (var (instruction, block) in new[] { (4, "Block"), (18, "CrouchBlock") })
            {
                // Each lesson is reached by setting the ID one below it and calling Next; for
                // example, ID 3 then Next gives lesson 4. The Maniquin starts Idle and, by 2.1
                // seconds, blocks standing in lesson 4 and crouching in lesson 18.
                TuturialMode.currentAttackID = instruction - 1;
                UntilFight();
                Do("press Cancel2", "click TuturialMode.CallNextTuturial");
                UntilFight();
                Assert.Equal("Idle", State(P2));
                Do("wait 2.1");
                Assert.Equal(block, State(P2));
            }
            // An ID of 28 then Next opens lesson 29, the super lesson. It sets P1 to 25% health
            // with a full super bar and turns practiceSuper on.
            TuturialMode.currentAttackID = 28;
            Do("press Cancel2", "click TuturialMode.CallNextTuturial");
            UntilFight();
            Assert.Equal(0.25f, Bar("P1Health"));
            Assert.Equal(1f, Bar("P1SuperBar"));
            Assert.True(TuturialMode.practiceSuper);

            // back a lesson, or out of the tutorial, the practice is over: a full bar's super empties it
            Do("press Cancel2", "click TuturialMode.PrevTuturial");
            UntilFight();
            Do("press O");
            Assert.Equal(0f, Bar("P1SuperBar"));
            // Next returns to the super lesson before leaving, so the tutorial is exited with the
            // practice on; the quick match afterwards checks that one O press spends a full bar
            // set by hand.
            Do("wait 1", "press Cancel2", "click TuturialMode.CallNextTuturial");
            UntilFight();
            Do("press Cancel2", "click MenuPause.BackToMainMenu", "click MenuPause.ConfirmBackToMainMenu", "wait 0.1");
            QuickMatch(0, 1);
            UntilFight();
            SetBar("P1SuperBar", 1);
            Do("press O");
            Assert.Equal(0f, Bar("P1SuperBar"));
        }

        [Fact]
        public void PauseStopsTimeAndMusicResumesAndConfirmsBackToTheMenu()
        {
            PlayerVersusPlayer(0);
            UntilFight();
            // Cancel2 pauses the fight: time scale 0, the pause panel shown, the stage music
            // paused and the players held still. A second Cancel2 undoes all of it within 0.2
            // seconds.
            Do("press Cancel2");
            Assert.Equal(0, Time.timeScale);
            Assert.True(Active("menuPausePanel"));
            Assert.True(Find<AudioSource>("StageMusic").isPaused);
            Assert.False(RoundManager.playersMove);
            Do("press Cancel2", "wait 0.2");
            Assert.Equal(1, Time.timeScale);
            Assert.True(Find<AudioSource>("StageMusic").isPlaying && RoundManager.playersMove);

            // Back to main menu first swaps the pause panel for a confirmation panel, and
            // cancelling brings the pause panel back.
            Do("press Cancel2", "click MenuPause.BackToMainMenu");
            Assert.True(Active("confirmBackToMainMenuPanel") && !Active("menuPausePanel"));
            Do("click MenuPause.CancelBackToMainMenu");
            Assert.True(Active("menuPausePanel"));
            // Back to character select leaves the pause with time scale restored to 1.
            Do("click MenuPause.BackToCharacterSelect", "wait 0.1");
            Assert.True(Active("characterSelectPanel"));
            Assert.Equal(1, Time.timeScale);

            // Starts a fresh player-versus-player fight from the menu so the confirmed
            // back-to-menu path is checked from a new match; it ends on the main menu panel.
            Do("press Cancel2 MenuPause", "click Menu.VSBattleToPVPCharacterSelect", "press Joy2-button 0",
                "click CharacterSelect.SelectCharacter 0", "click StageSelect.LoadStage 0");
            UntilFight();
            Do("press Cancel2", "click MenuPause.BackToMainMenu", "click MenuPause.ConfirmBackToMainMenu", "wait 0.1");
            Assert.True(Active("mainMenuPanel"));
        }

        [Fact]
        public void PauseInArcadeOffersNoCharacterSelectAndTheTutorialHasItsOwnPanel()
        {
            Arcade();
            UntilFight();
            Do("press Cancel2");
            // In arcade, the pause menu's back-to-character-select button is disabled.
            Assert.False(Find<UnityEngine.UI.Button>("backToCharacterSelectButton").interactable);

            // Start begins a fresh session, and control type 2 is set before the tutorial starts.
            // With it, Cancel2 leaves time running and Cancel3 opens the tutorial pause panel
            // rather than the general one.
            Start();
            PlayerPrefs.SetInt("controlType", 2);
            Training(0, tutorial: true);
            UntilFight();
            Do("press Cancel2");
            Assert.Equal(1, Time.timeScale);
            Do("press Cancel3");
            Assert.True(Active("tuturialModeMenuPausePanel") && !Active("menuPausePanel"));
        }
    }
}
