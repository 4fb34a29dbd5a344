/*
 * Drives the title screen, menus, options, arcade draw and story scroll through the `Harness`
 * commands, then checks panel activity, scene names, music, saved settings and the static
 * selection fields. Settings persist because `Start` keeps the same preferences file and only the
 * constructor and `Dispose` delete it. Some tests set static arrays such as
 * `ArcadeModeManager.stagePosition` directly and call `StageSelect` or `CharacterSelect` methods
 * to force a single valid pick.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The title, the menus and the story, through the example's scenes and commands.
    public class MenuTests : Harness
    {
        /// <summary>
        /// Looks up the first audio source with that name; `First` throws if none exists.
        /// </summary>
        static bool Playing(string music) => Find<AudioSource>(music).isPlaying;

        [Fact]
        public void TitleAppliesTheSavedVolumePulsesAndAnyKeyLoadsTheMenu()
        {
            // The volume is saved before `Start` so that the reboot reads it back from the
            // preferences file.
            PlayerPrefs.SetFloat("masterVolume", 0.4f);
            PlayerPrefs.Save();
            Start();
            Assert.Equal(0.4f, AudioListener.volume);
            var text = Object("pressAnyKeyText").transform;
            // Thirty samples taken 0.1 s apart cover three seconds of the pulse: the smallest
            // scale must lie in 1–1.05 and the largest in 1.2–1.3.
            var scales = Enumerable.Range(0, 30).Select(_ => { Do("wait 0.1"); return text.localScale.x; }).ToArray();
            Assert.InRange(scales.Min(), 1f, 1.05f);
            Assert.InRange(scales.Max(), 1.2f, 1.3f);

            // the confirm sound plays out while the loader spins a turn a second, then the menu loads
            Do("press N", "wait 0.25");
            Assert.Equal("Start Scene", Engine.SceneName);
            Assert.True(Heard(Object("StartGame"), "confirm") && Active("radiusLoading"));
            // At a turn a second, 0.25 s gives a quarter turn, which is −90° about z; the z
            // components of the quaternions are compared to 4 decimals.
            Assert.Equal(Quaternion.Euler(0, 0, -90).z, Object("radiusLoading").transform.rotation.z, 4);
            Do("wait 0.3");
            // The menu scene is loaded 0.55 s after the key press.
            Assert.Equal("Menu", Engine.SceneName);
            Assert.True(Active("mainMenuPanel"));
        }

        [Fact]
        public void MainMenuPanelsMusicTitleAndQuit()
        {
            // Choosing a difficulty opens character select, and its music replaces the menu music.
            Do("press Submit", "wait 1", "click Menu.MainMenuToOffline", "click Menu.OfflineToVSBattle", "click Menu.VSBattleToDifficult", "click Menu.SetDifficult 1");
            Assert.True(Active("characterSelectPanel"));
            Assert.True(Playing("characterSelectMusic") && !Playing("menuMusic"));
            // Each "press Cancel2 MenuPause" steps back one panel: once to difficulty, three more
            // to the main menu.
            Do("press Cancel2 MenuPause");
            Assert.True(Active("difficultPanel") && Playing("menuMusic"));
            Do("press Cancel2 MenuPause", "press Cancel2 MenuPause", "press Cancel2 MenuPause");
            Assert.True(Active("mainMenuPanel") && Playing("menuMusic") && !Playing("characterSelectMusic"));

            // Cancel on the main menu shows the back-to-title prompt instead of stepping back
            // further.
            Do("press Cancel2 MenuPause");
            Assert.True(Active("backToMenuTittle"));
            Do("click Menu.BackToMenuTittle", "wait 0.1");
            Assert.Equal("Start Scene", Engine.SceneName);

            Do("press Submit", "wait 1", "click Menu.MainMenuToConfirmQuit");
            Assert.True(Active("confirmQuitPanel"));
            Do("click Menu.QuitToDesktop");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void CancelStepsBackThroughTheOptionsPanels()
        {
            // Controller options are three panels deep, so three cancels climb through inputs,
            // options and the main menu in that order.
            Do("press Submit", "wait 1", "click Menu.MainMenuToOptions", "click Menu.OptionsToInputs", "click Menu.InputsToController");
            foreach (var panel in new[] { "inputsPanel", "optionsPanel", "mainMenuPanel" })
            {
                Do("press Cancel2 MenuPause");
                Assert.True(Active(panel), panel);
            }
            // The tutorial's character select steps back to the training modes panel, not the main
            // menu.
            Do("click Menu.MainMenuToTrainingModes", "click Menu.TrainingModesToTuturialTraingCharacterSelect", "press Cancel2 MenuPause");
            Assert.True(Active("trainingModesPanel"));
            Do("press Cancel2 MenuPause");
            Assert.True(Active("mainMenuPanel"));
        }

        [Fact]
        public void GameSettingsAreSavedAndRestoredAtTheNextStart()
        {
            Do("press Submit", "wait 1", "click Menu.MainMenuToOptions", "click Menu.OptionsToGameSettings",
                "type masterVolumeSlider 0.4",
                "click Configurations.SetScreeanResolution 1280", "click Configurations.SetFullScreeAndWindowMode",
                "type ddpQuality Medium", "click Configurations.SetRoundNumber 5",
                "click Configurations.ShowFpsCount fpsStatusText", "click Configurations.DisableMusicVolume",
                "click Configurations.ChangeTextLanguage 3", "wait 0.1");
            // A volume of 0.4 shows as "40%".
            Assert.Equal("40%", Find<TMPro.TextMeshProUGUI>("volumePercentText").text);
            Assert.Equal("Window Mode", Find<TMPro.TextMeshProUGUI>("currentResolutionText").text);
            Assert.True(Active("fpsText"));
            Assert.Equal(0, Find<AudioSource>("menuMusic").volume);
            Do("quit");

            // After "quit" and a new `Start`, every setting must come back from the file: volume,
            // resolution width, windowed mode, quality level 2, five rounds, music off and the
            // chosen language.
            Start();
            Do("press Submit", "wait 1");
            Assert.Equal(0.4f, AudioListener.volume);
            Assert.Equal("40%", Find<TMPro.TextMeshProUGUI>("volumePercentText").text);
            Assert.Equal(1280, Screen.currentResolution.width);
            Assert.False(Screen.fullScreen);
            Assert.Equal(2, Find<TMPro.TMP_Dropdown>("ddpQuality").value);
            Assert.Equal(2, QualitySettings.GetQualityLevel());
            Assert.Equal(5, RoundManager.roundNumbers);
            Assert.Equal("No", Find<TMPro.TextMeshProUGUI>("musicVolumeText").text);
            Assert.Equal(0, Find<AudioSource>("characterSelectMusic").volume);
            Assert.Equal("Opciones", Find<TMPro.TextMeshProUGUI>("Options Label").text);
        }

        [Fact]
        public void VibrationRumblesThePadWhenTurnedOnAndLanguageReachesHiddenTexts()
        {
            // Vibration starts on, so the first click turns it off.
            Do("pads XBOX 360 For Windows", "press Submit", "wait 1", "click Menu.MainMenuToOptions", "click Menu.OptionsToGameSettings", "click Configurations.Vibration");
            Assert.False(Configurations.vibration);
            Do("click Configurations.Vibration");
            // Turning it back on rumbles pad One at 0.5/0.5, and the pad is back to 0 within 0.6
            // s.
            Assert.Equal((0.5f, 0.5f), XInputDotNetPure.GamePad.Motors(XInputDotNetPure.PlayerIndex.One));
            Do("wait 0.6");
            Assert.Equal((0f, 0f), XInputDotNetPure.GamePad.Motors(XInputDotNetPure.PlayerIndex.One));

            // The label checked sits in a panel that is hidden when the language changes, and it
            // must still show the new text after two cancels.
            Do("click Configurations.ChangeTextLanguage 4", "press Cancel2 MenuPause", "press Cancel2 MenuPause");
            Assert.Equal("Desconectado", Find<TMPro.TextMeshProUGUI>("Offline Label").text);
        }

        [Fact]
        public void InputsPanelsAndLeftRightSwapTheControllerPictures()
        {
            Do("press Submit", "wait 1", "click Menu.MainMenuToOptions", "click Menu.OptionsToMoveList");
            Assert.True(Active("moveListPanel"));
            Do("press Cancel2 MenuPause", "click Menu.OptionsToInputs", "click Menu.InputsToKeyBoward");
            Assert.True(Active("keybowardPanel"));
            Do("press Cancel2 MenuPause", "click Menu.InputsToController");
            Assert.True(Active("psControllerPanel"));
            // Holding Horizontal on the menu input for 0.2 s swaps the PlayStation picture for the
            // Xbox one; the stick is released before holding −1 to swap back.
            Do("hold Horizontal MenuPause 1", "wait 0.2");
            Assert.True(Active("xboxControllerPanel") && !Active("psControllerPanel"));
            Do("hold Horizontal MenuPause 0", "wait 0.1", "hold Horizontal MenuPause -1", "wait 0.2");
            Assert.True(Active("psControllerPanel"));
        }

        [Fact]
        public void ArcadeSelectShowsTheHistoryPicksAnOpponentAndTellsTheStory()
        {
            // "select Character 3" only shows that character's history and details; the click
            // afterwards makes the pick.
            Do("press Submit", "wait 1", "click Menu.MainMenuToOffline", "click Menu.OfflineToArcadeDifficult", "click Menu.SetDifficult 1.5", "select Character 3");
            Assert.Equal(1.5f, Menu.AILevel);
            Assert.StartsWith("Lin follows", Find<TMPro.TextMeshProUGUI>("PlayerHistoryText").text);
            Assert.Contains("Fight Style:\nKung Fu", Find<TMPro.TextMeshProUGUI>("PlayerInformationText").text);

            Do("click CharacterSelect.SelectCharacter 3");
            Assert.Equal("History", Engine.SceneName);
            Assert.Equal(3, Menu.player1Position);
            Assert.NotEqual(3, Menu.player2Position);
            // Arcade marks a used opponent with 99 in `characterPositions` and the drawn stage
            // with 99 in `stagePosition`; only one stage may be marked.
            Assert.Equal(99, ArcadeModeManager.characterPositions[Menu.player2Position]);
            int stage = System.Array.IndexOf(Example.Stages.ArcadeNames, StageSelect.firstArcadeRandomStageName);
            Assert.Equal(99, ArcadeModeManager.stagePosition[stage]);
            Assert.Equal(1, ArcadeModeManager.stagePosition.Count(p => p == 99));
        }

        [Fact]
        public void ArcadeWithX9DrawsAnotherOpponent()
        {
            // Picking character 13 marks it as used, so the drawn opponent must be a different,
            // newly marked character, and the log must hold no exception.
            Do("press Submit", "wait 1", "click Menu.MainMenuToOffline", "click Menu.OfflineToArcadeDifficult", "click Menu.SetDifficult 1", "click CharacterSelect.SelectCharacter 13");
            Assert.Equal("History", Engine.SceneName);
            Assert.Equal(99, ArcadeModeManager.characterPositions[13]);
            Assert.NotEqual(13, Menu.player2Position);
            Assert.Equal(99, ArcadeModeManager.characterPositions[Menu.player2Position]);
            Assert.DoesNotContain(Engine.Log, line => line.Contains("Exception"));
        }

        [Fact]
        public void ArcadePicksNeverRepeatAMarkedStageOrCharacter()
        {
            Do("press Submit", "wait 1");
            // Every stage but 4 of 0–9 and every character but 7 of 0–12 is marked, so the draws
            // have exactly one choice each.
            for (int i = 0; i < 10; i++) if (i != 4) ArcadeModeManager.stagePosition[i] = 99;
            for (int i = 0; i < 13; i++) if (i != 7) ArcadeModeManager.characterPositions[i] = 99;
            Script<StageSelect>().ArcadeStageSelect();
            Script<CharacterSelect>().SelectRandomCharacter();
            Assert.Equal(Example.Stages.ArcadeNames[4], StageSelect.firstArcadeRandomStageName);
            Assert.Equal(7, Menu.player2Position);

            // Reset clears every stage mark and sets the arcade stage count back to 1.
            Script<Menu>().ResetArcadeMode();
            Assert.All(ArcadeModeManager.stagePosition, p => Assert.Equal(0, p));
            Assert.Equal(1, Menu.arcadeStageNumber);
        }

        [Fact]
        public void StoryScrollsFasterWithHorizontalThenLoadsTheFirstStage()
        {
            Do("press Submit", "wait 1", "click Menu.MainMenuToOffline", "click Menu.OfflineToArcadeDifficult", "click Menu.SetDifficult 1",
                "click CharacterSelect.SelectCharacter 0", "wait 1");
            var story = Object("storyElements").transform;
            // Scroll position is read after 1 s of normal play.
            float normal = story.localPosition.x;
            Do("hold Horizontal 1", "wait 1");
            // One second holding +1 moves the story 360 left of that reading; a further second
            // holding −1 moves it only 60 more, to 420.
            Assert.Equal(normal - 360, story.localPosition.x, 1);
            Do("hold Horizontal -1", "wait 1");
            Assert.Equal(normal - 420, story.localPosition.x, 1);
            // After release, the fight text appears between 2.4 and 2.6 s, and the drawn arcade
            // stage loads 3 s later.
            Do("hold Horizontal 0", "wait 2.4");
            Assert.False(Active("fightText"));
            Do("wait 0.2");
            Assert.True(Active("fightText"));
            Do("wait 3");
            Assert.Equal(StageSelect.firstArcadeRandomStageName, Engine.SceneName);
        }

        [Fact]
        public void QuickMatchPicksBothFightersThenTheStageLoadsWithThem()
        {
            Do("press Submit", "wait 1", "click Menu.MainMenuToOffline", "click Menu.OfflineToVSBattle", "click Menu.VSBattleToDifficult",
                "click Menu.SetDifficult 1", "click CharacterSelect.SelectCharacter 2");
            // The first pick (2) goes to player 1 and shows its ready text; the second pick (5)
            // opens stage select.
            Assert.True(Active("player1ReadyText"));
            Do("click CharacterSelect.SelectCharacter 5");
            Assert.True(Active("stageSelectPanel"));
            // Cancel from stage select returns to character select and clears player 1's pick, so
            // both picks are made again.
            Do("press Cancel2 MenuPause");
            Assert.True(Active("characterSelectPanel"));
            Assert.False(Menu.player1Selected);

            Do("click CharacterSelect.SelectCharacter 2", "click CharacterSelect.SelectCharacter 5", "click StageSelect.LoadStage 7");
            // Stage 7 loads with Dante and Sasha, and player 2 is CPU-driven.
            Assert.Equal(Example.Stages.Names[7], Engine.SceneName);
            Assert.Equal("Dante", Find<TMPro.TextMeshProUGUI>("player1Name").text);
            Assert.Equal("Sasha", Find<TMPro.TextMeshProUGUI>("player2Name").text);
            Assert.True(GameObject.FindGameObjectWithTag("Player2").GetComponent<ArtificialInteligence>().enabled);
        }

        [Fact]
        public void PicksAreTakenAgainAfterAMatch()
        {
            QuickMatch(2, 5);
            UntilFight();
            // Going back to character select after a match clears both ready texts, so one pick no
            // longer opens stage select.
            Do("press Cancel2", "click MenuPause.BackToCharacterSelect", "wait 0.1");
            Assert.False(Active("player1ReadyText") || Active("player2ReadyText"));
            Do("click CharacterSelect.SelectCharacter 1");
            Assert.True(Active("characterSelectPanel") && !Active("stageSelectPanel"));
        }

        [Fact]
        public void PlayerTwoMovesItsOwnCursorAndPicksWithItsPad()
        {
            Do("press Submit", "wait 1", "click Menu.MainMenuToOffline", "click Menu.OfflineToVSBattle", "click Menu.VSBattleToPVPCharacterSelect", "wait 0.1");
            // `Show` clears the captured screen and prints it again, so each check sees only the
            // current cursor.
            Assert.Contains("player 2 cursor: Character 5", Show());
            // Player 2's cursor goes from 5 to 13 through right, right, then down, and the stick
            // is released between moves.
            Do("hold Horizontal2 1", "wait 0.1", "hold Horizontal2 0", "wait 0.1", "hold Horizontal2 1", "wait 0.1",
                "hold Horizontal2 0", "wait 0.1", "hold Vertical2 -1", "wait 0.1", "hold Vertical2 0", "wait 0.1");
            Assert.Contains("player 2 cursor: Character 13", Show());
            // Player 2's pad pick keeps the panel on character select until player 1 also picks.
            Do("press Joy2-button 0", "wait 0.05");
            Assert.True(Menu.player2Selected && Active("player2ReadyText"));
            Assert.Equal(13, Menu.player2Position);
            Assert.True(Active("characterSelectPanel"));

            Do("click CharacterSelect.SelectCharacter 1");
            Assert.True(Active("stageSelectPanel"));
            Assert.Equal(1, Menu.player1Position);
        }

        [Fact]
        public void TrainingModesLoadTheTrainingStageAndRandomPicksAnyCharacter()
        {
            // Random select in free training loads the training stage at once against Maniquin,
            // and player 1's name matches the drawn index.
            Do("press Submit", "wait 1", "click Menu.MainMenuToTrainingModes", "click Menu.TrainingModesToFreeTraingCharacterSelect", "click CharacterSelect.RandomCharacterSelect");
            Assert.Equal(Example.Stages.Training, Engine.SceneName);
            Assert.True(Menu.freeTraining && !Menu.tuturial);
            Assert.Equal("Maniquin", Find<TMPro.TextMeshProUGUI>("player2Name").text);
            Assert.Equal(Example.Fighters.Characters[Menu.player1Position].name, Find<TMPro.TextMeshProUGUI>("player1Name").text);
        }

        [Fact]
        public void OnlineStageIsTheStageAtItsRecordedNumber()
        {
            Do("press Submit", "wait 1");
            var stageSelect = Script<StageSelect>();
            // Twenty draws in a row must each return the name at the recorded `onlineStageNumber`,
            // and `stageNames2` must match `Stages.Names`.
            for (int i = 0; i < 20; i++)
            {
                string stage = stageSelect.OnlineStageSelect();
                Assert.Equal(StageSelect.stageNames2[StageSelect.onlineStageNumber], stage);
            }
            Assert.Equal(Example.Stages.Names, StageSelect.stageNames2);
        }
    }
}
