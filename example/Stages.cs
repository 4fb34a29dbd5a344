// The stage scenes (the 12 stages, the training stage and the final stage "X9"), built in code as the
// Unity scenes hold them: the round, pause, arcade, tutorial and training managers, the spawners, the HUD
// with every text, bar, banner and panel, the tagged objects, the camera, the ground and walls, the
// helicopter and a rotating prop. The start points are within reach of each other's hitboxes (there is
// no root motion); so is one wall on two stages only. Scenery is a blank placeholder.
using System.Linq;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.Kit;

namespace Example
{
    /// <summary>
    /// Game.Boot registers Build for every stage name (the 12 Names, Training and Final), so all
    /// stages share this layout. Only the wall positions depend on the stage name. Build reads
    /// Fighters.Prefabs and Fighters.Maniquin, so Fighters.Build must have run first.
    /// </summary>
    public static class Stages
    {
        /// <summary>
        /// Each name is also a scene name registered in Game.Boot.
        /// </summary>
        public static readonly string[] Names = { "Dojo", "Harbor", "Temple", "Rooftop", "Subway", "Desert", "Forest", "Factory", "Palace", "Arena", "Beach", "Canyon" };
        /// <summary>
        /// The first ten, Dojo to Arena, form the arcade run given to ArcadeModeManager; Beach and
        /// Canyon are left out of it.
        /// </summary>
        public static readonly string[] ArcadeNames = Names.Take(10).ToArray();
        public const string Training = "Training Room";
        public const string Final = "X9";

        // The two stages with a wall within a fighter's reach: behind player 1, and behind player 2.
        public const string LeftWallStage = "Harbor", RightWallStage = "Dojo";

        public static void Build(string stage)
        {
            // Labels and panels go under this canvas when no parent is given.
            var canvas = Obj("Canvas").transform;
            TextMeshProUGUI Label(string name, string text, bool active = true, Transform parent = null) => Text(name, parent ?? canvas, text, active);
            GameObject Panel(string name, bool active = false, Transform parent = null) => Kit.Panel(name, parent ?? canvas, active);

            // HUD: the bars are their x scale
            GameObject Bar(string tag, float fill)
            {
                // Each bar is tagged with its own name, for example P1Health; a fill of 1 is a
                // full bar and 0 an empty one.
                var bar = Obj(tag, canvas, true, tag);
                bar.transform.localScale = new Vector3(fill, 1, 1);
                return bar;
            }
            // Six bars, three per player, all starting full.
            foreach (var p in new[] { "P1", "P2" })
            {
                Bar(p + "Health", 1);
                Bar(p + "RedHealth", 1);
                Bar(p + "SuperHealth", 1);
            }
            // The super bars start empty and, unlike the health bars, also get an Image.
            var p1SuperBar = Bar("P1SuperBar", 0);
            var p2SuperBar = Bar("P2SuperBar", 0);
            p1SuperBar.Add<Image>();
            p2SuperBar.Add<Image>();

            var round = Obj("RoundManager").Add<RoundManager>();
            round.gameObject.Add<AudioSource>();
            round.gameObject.Add<PhotonView>();
            round.introTime = 1;
            // 60 matches the "60" that timeText shows before the round starts.
            round.maxRoundTaime = 60;
            round.timeText = Label("timeText", "60");
            round.milisecondsText = Label("milisecondsText", "00");
            // Five inactive markers per list, named for example p1Point1 to p1Point5.
            GameObject[] Points(string name) => Enumerable.Range(1, 5).Select(i => Obj(name + i, canvas, false)).ToArray();
            round.p1Points = Points("p1Point");
            round.p1VictoryPoints = Points("p1VictoryPoint");
            round.p2Points = Points("p2Point");
            round.p2VictoryPoints = Points("p2VictoryPoint");
            round.p1SuperBar = p1SuperBar;
            round.p2SuperBar = p2SuperBar;
            round.superConfirmPanel = Panel("superConfirmPanel");
            round.blackPanel = Panel("blackPanel");
            round.offlinePlayAgainPanel = Panel("offlinePlayAgainPanel");
            Button("Play Again", round.offlinePlayAgainPanel.transform, "RoundManager.CallPlayAgain");
            round.onlinePlayAgainPanel = Panel("onlinePlayAgainPanel");
            // Kept so that InGamePhotonLobby can refer to this same button.
            var onlinePlayAgainButton = Button("onlinePlayAgainButton", round.onlinePlayAgainPanel.transform, "Play Again", "RoundManager.CallPlayAgain");
            Button("Search Other Opponent", round.onlinePlayAgainPanel.transform, "MenuPause.BackToSearchOtherOpponents");
            Button("Main Menu", round.onlinePlayAgainPanel.transform, "MenuPause.BackToMainMenu");
            round.onlineWaitingPanel = Panel("onlineWaitingPanel");
            Label("waitingText", "Waiting For Opponent", parent: round.onlineWaitingPanel.transform);

            // The banners start hidden, and the two win banners have empty text.
            round.KOBanner = Label("KOBanner", "K.O.", false);
            round.readyBanner = Label("readyBanner", "Ready", false);
            round.timeUpBanner = Label("timeUpBanner", "Time Up", false);
            round.doubleKOBanner = Label("doubleKOBanner", "Double K.O.", false);
            round.fightBanner = Label("fightBanner", "Fight", false);
            round.perfectBanner = Label("perfectBanner", "Perfect", false);
            round.p1WinBanner = Label("p1WinBanner", "", false);
            round.p2WinBanner = Label("p2WinBanner", "", false);
            round.KOSound = Clip("KO");
            round.readySound = Clip("ready");
            round.timeUpSound = Clip("time up");
            round.doubleKOSound = Clip("double KO");
            round.fightSound = Clip("fight");
            round.perfectSound = Clip("perfect");
            round.winnerSound = Clip("winner");
            round.victoryMusic = Clip("victory music");

            var offlineSpawner = Obj("OfflineSpawner").Add<OfflineSpawner>();
            // The round manager and the offline spawner hold the same two name labels.
            round.player1Name = offlineSpawner.player1Name = Label("player1Name", "");
            round.player2Name = offlineSpawner.player2Name = Label("player2Name", "");
            // The nickname texts are also tagged with their own names.
            offlineSpawner.player1NickName = Text("P1NickName", canvas, "", tag: "P1NickName").gameObject;
            offlineSpawner.player2NickName = Text("P2NickName", canvas, "", tag: "P2NickName").gameObject;
            // Offline play gets the prefabs themselves, in character order. Online play gets only
            // their names, the keys under which Fighters.Build put them in Resources.
            offlineSpawner.players = Fighters.Prefabs.ToArray();
            var onlineSpawner = Obj("OnlineSpawner").Add<OnlineSpawner>(s => s.playersName = Fighters.Prefabs.Select(p => p.name).ToArray());
            onlineSpawner.gameObject.Add<PhotonView>();

            round.player1WantToPlayAgainText = Label("player1WantToPlayAgainText", "");
            round.player2WantToPlayAgainText = Label("player2WantToPlayAgainText", "");
            round.onlineFT3Text = Label("onlineFT3Text", "First to 3", false);
            round.player1PingText = Label("player1PingText", "");
            round.player2PingText = Label("player2PingText", "");
            round.player1WinText = Label("player1WinText", "Win", false);
            round.player2WinText = Label("player2WinText", "Win", false);
            round.player1LoseText = Label("player1LoseText", "Lose", false);
            round.player2LoseText = Label("player2LoseText", "Lose", false);
            round.player1VictoryNumberText = Label("player1VictoryNumberText", "");
            round.player2VictoryNumberText = Label("player2VictoryNumberText", "");
            round.player1YouText = Label("player1YouText", "You");
            round.player2YouText = Label("player2YouText", "You");
            // 15 names: the 14 fighters in character order, then the dummy at index 14, matching
            // each prefab's characterImagePosition.
            var faces = Fighters.Prefabs.Select(p => p.name).Append(Fighters.Maniquin.name).ToArray();
            // One inactive image per face for each player.
            round.player1Images = faces.Select(f => Obj("p1Image " + f, canvas, false)).ToArray();
            round.player2Images = faces.Select(f => Obj("p2Image " + f, canvas, false)).ToArray();

            var lobby = Obj("InGamePhotonLobby").Add<InGamePhotonLobby>();
            lobby.opponentStatusText = Label("opponentStatusText", "");
            lobby.onlinePlayAgainButton = onlinePlayAgainButton;
            lobby.opponentLeftPanel = Panel("opponentLeftPanel");
            Label("opponentLeftText", "Your opponent left the match", parent: lobby.opponentLeftPanel.transform);

            // pause, tutorial, arcade and training
            var pause = Obj("MenuPause").Add<MenuPause>();
            pause.menuPausePanel = Panel("menuPausePanel");
            Button("Resume", pause.menuPausePanel.transform, "MenuPause.Resume");
            pause.backToCharacterSelectButton = Button("backToCharacterSelectButton", pause.menuPausePanel.transform, "Character Select", "MenuPause.BackToCharacterSelect");
            Button("Main Menu", pause.menuPausePanel.transform, "MenuPause.BackToMainMenu");
            // This button sits on the round manager's offline play-again panel, not the pause
            // panel, so that panel holds Play Again, Character Select and Main Menu.
            pause.arcadeBackToCharacterSelectButton = Button("arcadeBackToCharacterSelectButton", round.offlinePlayAgainPanel.transform, "Character Select", "MenuPause.BackToCharacterSelect");
            Button("Main Menu", round.offlinePlayAgainPanel.transform, "MenuPause.BackToMainMenu");
            pause.tuturialModeMenuPausePanel = Panel("tuturialModeMenuPausePanel");
            Button("Resume", pause.tuturialModeMenuPausePanel.transform, "MenuPause.Resume");
            Button("Main Menu", pause.tuturialModeMenuPausePanel.transform, "MenuPause.BackToMainMenu");
            // The pause menu and the round manager hold the same play-again panels, and the same
            // black panel below.
            pause.offlinePlayAgainPanel = round.offlinePlayAgainPanel;
            pause.onlinePlayAgainPanel = round.onlinePlayAgainPanel;
            pause.confirmBackToMainMenuPanel = Panel("confirmBackToMainMenuPanel");
            Label("confirmText", "Back to the main menu?", parent: pause.confirmBackToMainMenuPanel.transform);
            Button("Yes", pause.confirmBackToMainMenuPanel.transform, "MenuPause.ConfirmBackToMainMenu");
            Button("No", pause.confirmBackToMainMenuPanel.transform, "MenuPause.CancelBackToMainMenu");
            pause.blackPanel = round.blackPanel;
            // Unlike the other panels, loadingPanel starts active.
            pause.loadingPanel = Panel("loadingPanel", true);

            // 30 matches the highest tutorial ID in the Fighters attack table (30, the throw).
            var tutorial = Obj("TuturialMode").Add<TuturialMode>(m => m.maxInstructions = 30);
            tutorial.gameObject.Add<AudioSource>();
            tutorial.successesSound = Clip("success");
            tutorial.successesBanner = Label("successesBanner", "Success").gameObject;
            tutorial.TuturialFinishedPanel = Panel("TuturialFinishedPanel");
            Label("finishedText", "Tutorial finished", parent: tutorial.TuturialFinishedPanel.transform);
            Button("Start Over", tutorial.TuturialFinishedPanel.transform, "TuturialMode.StartOverTheTuturial");
            tutorial.inputKeys = Label("inputKeys", "LP: N  LK: M  HP: J  HK: K  Super: O  Throw: L").gameObject;
            // Active from the start, with the current instruction text inside it.
            tutorial.instructionTextBackground = Panel("instructionTextBackground", true);
            tutorial.currentInstructionText = Label("currentInstructionText", "", parent: tutorial.instructionTextBackground.transform);
            tutorial.currentInstructionNumberText = Label("currentInstructionNumberText", "");
            // Next and Previous sit on the tutorial pause panel.
            tutorial.nextTuturialButton = Button("nextTuturialButton", pause.tuturialModeMenuPausePanel.transform, "Next", "TuturialMode.CallNextTuturial");
            tutorial.prevTuturialButton = Button("prevTuturialButton", pause.tuturialModeMenuPausePanel.transform, "Previous", "TuturialMode.PrevTuturial");

            Obj("TrainingMode").Add<TrainingMode>(m =>
            {
                // The training manager gets the dummy prefab directly, since it is not among the
                // spawners' fighters.
                m.maniquin = Fighters.Maniquin;
                m.waitingTime = 3;
            });
            Obj("ArcadeModeManager").Add<ArcadeModeManager>(a =>
            {
                a.stageNames = ArcadeNames;
                a.stageText = Label("stageText", "");
                a.creditsPanel = Panel("creditsPanel");
                Label("credits", "Thanks for playing", parent: a.creditsPanel.transform);
            });

            // Only the stage music goes to the pause menu; the credit music is created with a tag
            // but is held by no field here.
            pause.stageMusic = Audio("StageMusic", tag: "StageMusic", clip: "stage music");
            Audio("CreditMusic", tag: "CreditMusic", clip: "credit music");

            // the arena
            Obj("P1StartPoint", tag: "P1StartPoint").At(-0.6f, 0, 0);
            // The two start points are 1.2 m apart on x.
            Obj("P2StartPoint", tag: "P2StartPoint").At(0.6f, 0, 0);
            // The main camera begins at the same point as CameraStartPosition.
            Obj("CameraStartPosition", tag: "CameraStartPosition").At(0, 1.4f, -3.5f);
            // At x -10, beyond both walls on every stage.
            var leftPoint = Obj("LeftPoint").At(-10, 0, 0);
            Obj("Main Camera", tag: "MainCamera").At(0, 1.4f, -3.5f).Add<CameraController>(c =>
            {
                c.leftPoint = leftPoint;
                c.minDistance = 2;
                c.maxDistance = 6;
                c.offset = 1.5f;
                c.lerpTime = 1;
            });
            var center = Obj("CenterPosition").Add<CenterPosition>();
            center.cameraPosition = Obj("CameraPosition", center.transform).At(-2, 0.5f, 0).transform;

            // A centre of -0.25 and a height of 0.5 put the ground's top face at y 0, the
            // fighters' floor.
            Obj("Ground", tag: "Ground").Add<BoxCollider>(b => { b.center = new Vector3(0, -0.25f, 0); b.size = new Vector3(40, 0.5f, 40); });
            // On Harbor the wall sits at -1.6, so the inner face of its 0.4 m box is at -1.4, 0.8
            // m beyond P1's start at -0.6. On other stages it sits at -6, with its inner face at
            // -5.8.
            Obj("LeftWall", tag: "Obstacle").At(stage == LeftWallStage ? -1.6f : -6, 0, 0).Add<BoxCollider>(b => { b.center = new Vector3(0, 2, 0); b.size = new Vector3(0.4f, 4, 10); });
            // The mirror image on Dojo: the inner face is at 1.4, 0.8 m beyond P2's start at 0.6.
            Obj("RightWall", tag: "Obstacle").At(stage == RightWallStage ? 1.6f : 6, 0, 0).Add<BoxCollider>(b => { b.center = new Vector3(0, 2, 0); b.size = new Vector3(0.4f, 4, 10); });
            Obj("Scenery", tag: "Scene");

            // Starts at x -5, between its bounds at -8 and 8, turned 90° about y.
            var helicopter = Obj("Helicopter").At(-5, 8, 5);
            helicopter.transform.localRotation = Quaternion.Euler(0, 90, 0);
            helicopter.Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(1, 1, 1); });
            helicopter.Add<HelicopterController>(h =>
            {
                h.helicopterSpeed = 2;
                h.heliceSpeed = 720;
                h.helice = Obj("Helice", helicopter.transform);
            });
            // The bounds are tagged Helicopter and sit at the same height and depth as the
            // helicopter.
            Obj("HelicopterBoundLeft", tag: "Helicopter").At(-8, 8, 5).Add<BoxCollider>(b => b.size = new Vector3(0.5f, 3, 3));
            Obj("HelicopterBoundRight", tag: "Helicopter").At(8, 8, 5).Add<BoxCollider>(b => b.size = new Vector3(0.5f, 3, 3));
            Obj("Windmill").At(4, 3, 8).Add<RotateObject>(r => r.zSpeed = 45);

            EventSystem(null);
        }
    }
}
