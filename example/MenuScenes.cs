// The scenes of the title and the menus ("Start Scene", "Menu", "History"), built in code as the Unity
// scenes hold them: every object, tag and field that their scripts look up, panels under their parents,
// active or not as a player first sees them. Missing art is a blank placeholder.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.Kit;

namespace Example
{
    static class MenuScenes
    {
        public static void StartScene()
        {
            // confirmSound is 0.5 seconds long.
            var startGame = Obj("StartGame").Add<StartGame>(s => s.confirmSound = Clip("confirm", 0.5f));
            startGame.gameObject.Add<AudioSource>();
            var canvas = Obj("Canvas").transform;
            startGame.pressAnyKeyText = Text("pressAnyKeyText", canvas, "Press Any Key").gameObject;
            startGame.radiusLoading = Obj("radiusLoading", canvas).Add<RotateScript>(r => r.rotateSpeed = 360).gameObject;
            // Placed under the spinner; RotateScript's line lists its children, so "show" prints
            // this text beneath it.
            Text("loadingText", startGame.radiusLoading.transform, "Loading...");
        }

        public static void Menu()
        {
            var menu = Obj("Menu").Add<Menu>();
            menu.gameObject.Add<AudioSource>();
            menu.confirmSound = Clip("confirm");
            menu.backSound = Clip("back");
            menu.confirmSelectSound = Clip("confirm select");
            menu.onlineOpponentFoundSound = Clip("opponent found");
            menu.menuMusic = Audio("menuMusic", clip: "menu music");
            menu.characterSelectMusic = Audio("characterSelectMusic", clip: "character select music");
            menu.onlineLobbyMusic = Audio("onlineLobbyMusic", clip: "online lobby music");

            var canvas = Obj("Canvas").transform;
            // Shadows Kit.Panel: a null parent becomes the canvas, and panels start hidden unless
            // told otherwise.
            GameObject Panel(string name, Transform parent = null, bool active = false) => Kit.Panel(name, parent ?? canvas, active);

            // The FPS text starts hidden.
            menu.fpsText = Text("fpsText", canvas, "FPS", false).gameObject;
            menu.backGroundPanel = Panel("backGroundPanel", active: true);

            menu.mainMenuPanel = Panel("mainMenuPanel", active: true);
            // Kept because the EventSystem starts with this button selected.
            var offlineButton = Translated("Offline", menu.mainMenuPanel, "Menu.MainMenuToOffline", "Sin conexión", "Desconectado");
            Translated("Online", menu.mainMenuPanel, "Menu.MainMenuToOnlineCharacterSelect", "En línea", "Online");
            Translated("Training", menu.mainMenuPanel, "Menu.MainMenuToTrainingModes", "Entrenamiento", "Treino");
            Translated("Options", menu.mainMenuPanel, "Menu.MainMenuToOptions", "Opciones", "Opções");
            Translated("Quit", menu.mainMenuPanel, "Menu.MainMenuToConfirmQuit", "Salir", "Sair");

            menu.OfflinePanel = Panel("OfflinePanel");
            Button("Arcade", menu.OfflinePanel.transform, "Menu.OfflineToArcadeDifficult");
            Button("VS Battle", menu.OfflinePanel.transform, "Menu.OfflineToVSBattle");
            menu.vsBattlePanel = Panel("vsBattlePanel");
            Button("Player VS Player", menu.vsBattlePanel.transform, "Menu.VSBattleToPVPCharacterSelect");
            Button("Player VS CPU", menu.vsBattlePanel.transform, "Menu.VSBattleToDifficult");
            menu.difficultPanel = Panel("difficultPanel");
            // SetDifficult receives 2, 1 and 0.5 as its float argument.
            foreach (var (level, pause) in new[] { ("Easy", "2"), ("Normal", "1"), ("Hard", "0.5") })
                Button(level, menu.difficultPanel.transform, "Menu.SetDifficult " + pause);
            menu.trainingModesPanel = Panel("trainingModesPanel");
            Button("Free Training", menu.trainingModesPanel.transform, "Menu.TrainingModesToFreeTraingCharacterSelect");
            Button("Tutorial", menu.trainingModesPanel.transform, "Menu.TrainingModesToTuturialTraingCharacterSelect");

            // character select: the grid, the ready texts, player 2's cursor and the arcade history
            menu.characterSelectPanel = Panel("characterSelectPanel");
            // Button i sits at column i % 7, row -(i / 7), so Character 9 is at (2, -1, 0).
            // Player2Select reads it back as row * 7 + col.
            var grid = Enumerable.Range(0, Fighters.Characters.Length)
                .Select(i => Button("Character " + i, menu.characterSelectPanel.transform, Fighters.Characters[i].name, "CharacterSelect.SelectCharacter " + i)
                    .gameObject.At(i % 7, -(i / 7), 0))
                .ToArray();
            Button("Random", menu.characterSelectPanel.transform, "CharacterSelect.RandomCharacterSelect");
            var characterSelect = Obj("CharacterSelect").Add<CharacterSelect>();
            characterSelect.player1ReadyText = Text("player1ReadyText", menu.characterSelectPanel.transform, "Player 1 Ready", false);
            characterSelect.player2ReadyText = Text("player2ReadyText", menu.characterSelectPanel.transform, "Player 2 Ready", false);
            // The cursor gets the grid in index order, the same order as Fighters.Characters.
            Obj("player2Cursor", menu.characterSelectPanel.transform).Add<Player2Select>(p => p.characterButtons = grid);
            // Nested in the character select panel, so it can show only while that panel is
            // active.
            menu.historyPanel = Panel("historyPanel", menu.characterSelectPanel.transform);
            // Tagged because scripts look these texts up by tag.
            Text("PlayerHistoryText", menu.historyPanel.transform, "", tag: "PlayerHistoryText");
            Text("PlayerInformationText", menu.historyPanel.transform, "", tag: "PlayerInformationText");

            // the select screen's 3D scene: a model for each character, shown while its button is selected
            menu.characterSelectModels = Obj("characterSelectModels", active: false);
            for (int i = 0; i < grid.Length; i++)
            {
                // A fresh local in each pass, so every lambda keeps its own character.
                var c = Fighters.Characters[i];
                var model = Obj("Model " + c.name, menu.characterSelectModels.transform, false).Add<InstantieteOnEnable>(m =>
                {
                    m.isPlayer1 = true;
                    m.playerName = c.name;
                    m.playerHistoryText = c.history;
                    m.playerFightStyle = c.style;
                    m.playerAge = c.age;
                    m.playerHeight = c.height;
                    m.playerWeight = c.weight;
                }).gameObject;
                var modelBehaviour = model.GetComponent<InstantieteOnEnable>();
                modelBehaviour.playerParticle = Obj("spawnParticle", model.transform, false);
                modelBehaviour.playerNameCanvas = Text("playerNameCanvas", model.transform, c.name, false).gameObject;
                // Selecting a grid button hides every model, then shows its own, so at most one
                // model is shown.
                OnSelect[grid[i]] = () =>
                {
                    for (int m = 0; m < menu.characterSelectModels.transform.childCount; m++)
                        menu.characterSelectModels.transform.GetChild(m).gameObject.SetActive(false);
                    model.SetActive(true);
                };
            }
            menu.player2PositionHolder = Obj("player2PositionHolder", active: false);
            menu.mysteriousCharaterPanel = Panel("mysteriousCharaterPanel");
            menu.scene = Obj("scene", active: false);

            menu.stageSelectPanel = Panel("stageSelectPanel");
            menu.gameObject.Add<StageSelect>(s =>
            {
                s.stageNames = Stages.Names;
                s.arcadeStageNames = Stages.ArcadeNames;
                s.trainingStageName = Stages.Training;
            });
            // Each stage button passes its index into Stages.Names.
            for (int i = 0; i < Stages.Names.Length; i++) Button("Stage " + i, menu.stageSelectPanel.transform, Stages.Names[i], "StageSelect.LoadStage " + i);

            // online: name, find opponent, waiting
            menu.onlinePanel = Panel("onlinePanel");
            menu.nameInputPanel = Panel("nameInputPanel", menu.onlinePanel.transform);
            var nameInput = Obj("PlayerNameInput").Add<PlayerNameInput>();
            nameInput.nameInputPanel = menu.nameInputPanel;
            nameInput.nameInputField = Obj("nameInputField", menu.nameInputPanel.transform).Add<TMP_InputField>();
            nameInput.continueButton = Button("continueButton", menu.nameInputPanel.transform, "Continue", "PlayerNameInput.SavePlayerName");
            // The menu and the name input hold the same panel.
            menu.findOpponentPanel = nameInput.findOpponentPanel = Panel("findOpponentPanel", menu.onlinePanel.transform);
            Button("Find Opponent", menu.findOpponentPanel.transform, "PhotonLobby.FindOpponent");
            menu.waitingForOpponentPanel = Panel("waitingForOpponentPanel", menu.onlinePanel.transform);
            Obj("PhotonLobby").Add<PhotonLobby>(p =>
            {
                p.findOpponentPanel = menu.findOpponentPanel;
                p.waitingStatusPanel = menu.waitingForOpponentPanel;
                p.waitingStatusText = Text("waitingStatusText", menu.waitingForOpponentPanel.transform, "");
            });

            // options
            menu.optionsPanel = Panel("optionsPanel");
            Button("Game Settings", menu.optionsPanel.transform, "Menu.OptionsToGameSettings");
            Button("Inputs", menu.optionsPanel.transform, "Menu.OptionsToInputs");
            Button("Move List", menu.optionsPanel.transform, "Menu.OptionsToMoveList");
            menu.gameSettingsPanel = Panel("gameSettingsPanel");
            var settings = menu.gameSettingsPanel.transform;
            var configurations = Obj("Configurations").Add<Configurations>(c =>
            {
                c.confirmSound = Clip("confirm");
                c.masterVolumeSlider = Obj("masterVolumeSlider", settings).Add<Slider>();
                c.volumePercentText = Text("volumePercentText", settings, "100%");
                c.roundNumberText = Text("roundNumberText", settings, "");
                c.fullScreenStatusText = Text("fullScreenStatusText", settings, "");
                c.currentResolutionText = Text("currentResolutionText", settings, "");
                c.vSyncStatusText = Text("vSyncStatusText", settings, "");
                c.vibrationText = Text("vibrationText", settings, "");
                c.ddpQuality = Obj("ddpQuality", settings).Add<TMP_Dropdown>();
                c.currentLanguageText = Text("currentLanguageText", settings, "English");
                c.musicVolumeText = Text("musicVolumeText", settings, "");
                c.menuMusic = menu.menuMusic;
                c.characterSelectMusic = menu.characterSelectMusic;
                c.onlineLobbyMusic = menu.onlineLobbyMusic;
            });
            configurations.gameObject.Add<AudioSource>();
            // Wired so that "type" on the slider or the dropdown runs these methods, as the
            // scene's listeners would.
            configurations.masterVolumeSlider.onValueChanged.AddListener(_ => configurations.SetMasterVolume());
            configurations.ddpQuality.onValueChanged.AddListener(_ => configurations.setQuality());
            foreach (var width in new[] { 1280, 1600, 1920 })
                Button("Resolution " + width, settings, width + " wide", "Configurations.SetScreeanResolution " + width);
            Button("Full Screen", settings, "Configurations.SetFullScreeAndWindowMode");
            foreach (var rounds in new[] { 1, 3, 5 })
                Button("Rounds " + rounds, settings, rounds + " rounds", "Configurations.SetRoundNumber " + rounds);
            Text("fpsStatusText", settings, "No");
            // The argument is an object name; Click turns it into the TextMeshProUGUI of that
            // name.
            Button("FPS Counter", settings, "Configurations.ShowFpsCount fpsStatusText");
            Button("Vibration", settings, "Configurations.Vibration");
            Button("Music", settings, "Configurations.DisableMusicVolume");
            // ChangeTextLanguage receives the index in this order, with English as 0.
            var languages = new[] { "English", "Chinese", "Russian", "Spanish", "Portuguese", "Turkish", "German", "Polish", "Korean", "French", "Japanese" };
            for (int i = 0; i < languages.Length; i++) Button(languages[i], settings, "Configurations.ChangeTextLanguage " + i);
            menu.moveListPanel = Panel("moveListPanel");
            Text("moveList", menu.moveListPanel.transform, "Punch combo: HP x4 | Kick combo: HK x2 | Specials: direction + attack | Super: health red or bar full");
            menu.inputsPanel = Panel("inputsPanel");
            Button("Keyboard", menu.inputsPanel.transform, "Menu.InputsToKeyBoward");
            Button("Controller", menu.inputsPanel.transform, "Menu.InputsToController");
            menu.keybowardPanel = Panel("keybowardPanel");
            Text("keys", menu.keybowardPanel.transform, "Arrows: move | N: LP | M: LK | J: HP | K: HK | O: super | L: throw | Esc: pause");
            menu.controllerPanel = Panel("controllerPanel");
            // Active within its hidden parent, so it shows as soon as the controller panel opens.
            menu.psControllerPanel = Panel("psControllerPanel", menu.controllerPanel.transform, true);
            menu.xboxControllerPanel = Panel("xboxControllerPanel", menu.controllerPanel.transform);

            menu.confirmQuitPanel = Panel("confirmQuitPanel");
            Text("confirmQuitText", menu.confirmQuitPanel.transform, "Quit the game?");
            // Both quit panels have buttons named "Yes" and "No". Click matches by method rather
            // than by name, and "show" tells them apart by the panel they sit under.
            Button("Yes", menu.confirmQuitPanel.transform, "Menu.QuitToDesktop");
            Button("No", menu.confirmQuitPanel.transform, "Menu.ConfirmQuitBackToMainMenu");
            menu.backToMenuTittle = Panel("backToMenuTittle");
            Text("backToTitleText", menu.backToMenuTittle.transform, "Back to the title?");
            Button("Yes", menu.backToMenuTittle.transform, "Menu.BackToMenuTittle");
            Button("No", menu.backToMenuTittle.transform, "Menu.MenuTittleBackToMainMenu");
            menu.loadingPanel = Panel("loadingPanel");

            // Selection starts on the Offline button.
            EventSystem(offlineButton.gameObject);
        }

        // A button whose label is tagged "Text" and switches with the language.
        static Button Translated(string label, GameObject parent, string onClick, string spanish, string portuguese)
        {
            var button = Button(label, parent.transform, onClick);
            // The label is the button's first child, as Kit.Button creates it.
            var text = button.transform.GetChild(0).gameObject;
            text.tag = "Text";
            text.Add<ChangeLanguage>(l =>
            {
                l.englishText = label;
                l.spanishText = spanish;
                l.portugueseText = portuguese;
                // Every other language gets empty text.
                l.chiniseText = l.russiamText = l.turkishText = l.germanText = l.polishText = l.koreanText = l.frenchText = l.japaneseText = "";
            });
            return button;
        }

        public static void History()
        {
            var history = Obj("ShowGameHistory").Add<ShowGameHistory>(h =>
            {
                h.startPosition = 0;
                h.finishPosition = -600;
                h.normalSpeed = -2;
                h.slowSpeed = -1;
                h.fastSpeed = -6;
            });
            history.gameObject.Add<AudioSource>();
            var canvas = Obj("Canvas").transform;
            history.storyElements = Text("storyElements", canvas,
                "A tournament without rules calls the world's fighters. Whoever wins eight fights meets the one behind it all.").gameObject;
            // The loading panel starts shown.
            history.loadingPanel = Panel("loadingPanel", canvas, true);
            history.fightText = Text("fightText", canvas, "FIGHT").gameObject;
            // Nothing is selected at first.
            EventSystem(null);
        }
    }
}
