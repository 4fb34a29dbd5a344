/*
 * Checks the online flow: the player-name gate, matchmaking as room maker and as joiner,
 * cancelling a search, a full match driven by RPCs, and losing the opponent by leaving or by
 * dropping. Search fills in the name and starts matchmaking, and Match builds on it. The
 * opponent's moves come from "other" steps, which open or join rooms, pick her stage, spawn her
 * character, send her hits and RPCs, leave or drop. Assertions read PhotonNetwork, PhotonLobby's
 * static role flags and PhotonCloud.Rooms alongside the scene and UI.
 */
using System.Linq;
using Photon.Pun;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The name, matchmaking, an online match and a lost opponent, with the other player acted
    // through the Photon stand-in's server side.
    public class OnlineTests : Harness
    {
        static TextMeshProUGUI Text(string name) => Find<TextMeshProUGUI>(name);

        /// <summary>
        /// Picks character 3, saves the given name and starts the search; the 0.1 second wait lets
        /// the search reach its waiting or found state.
        /// </summary>
        void Search(string name = "Bob") => Do("press Submit", "wait 1", "click Menu.MainMenuToOnlineCharacterSelect", "click CharacterSelect.SelectCharacter 3",
            "type nameInputField " + name, "click PlayerNameInput.SavePlayerName", "click PhotonLobby.FindOpponent", "wait 0.1");

        // We make the room, Alice joins it with character 5 and the stage loads.
        void Match()
        {
            Search();
            Do("other join Alice", "other spawn 5");
        }

        [Fact]
        public void NameIsNeededSavedRestoredAndUsedAsNickname()
        {
            Do("press Submit", "wait 1", "click Menu.MainMenuToOnlineCharacterSelect", "click CharacterSelect.SelectCharacter 3", "wait 0.1");
            // The name panel comes first, and Continue stays disabled until a name is typed.
            Assert.True(Active("nameInputPanel"));
            Assert.False(Find<UnityEngine.UI.Button>("continueButton").interactable);
            Do("type nameInputField Bob", "wait 0.05");
            Assert.True(Find<UnityEngine.UI.Button>("continueButton").interactable);
            Do("click PlayerNameInput.SavePlayerName");
            // Saving moves on to the find-opponent panel and sets the name as the Photon nickname.
            Assert.True(Active("findOpponentPanel") && !Active("nameInputPanel"));
            Assert.Equal("Bob", PhotonNetwork.NickName);

            // After Start the field comes back filled with the saved name, so Continue is enabled
            // without typing.
            Start();
            Do("press Submit", "wait 1", "click Menu.MainMenuToOnlineCharacterSelect", "click CharacterSelect.SelectCharacter 3", "wait 0.1");
            Assert.Equal("Bob", Find<TMP_InputField>("nameInputField").text);
            Assert.True(Find<UnityEngine.UI.Button>("continueButton").interactable);
        }

        [Fact]
        public void SearchMakesARoomWhenNoneIsOpenAndLoadsTheOnlineStageWhenTheOpponentJoins()
        {
            Do("press Submit", "wait 1", "click Menu.MainMenuToOnlineCharacterSelect", "click CharacterSelect.SelectCharacter 3",
                "type nameInputField Bob", "click PlayerNameInput.SavePlayerName", "click PhotonLobby.FindOpponent");
            // Before the 0.1 second wait the status reads Searching. After it, no open room was
            // found, so we made one and hold both the server and player 1 roles.
            Assert.Equal("Searching Opponent...", Text("waitingStatusText").text);
            Do("wait 0.1");
            Assert.Equal("Waiting For Opponent", Text("waitingStatusText").text);
            Assert.True(PhotonLobby.IamTheServer && PhotonLobby.isPlayer1);
            Do("other join Alice");
            // Alice's join closes the room and loads the scene named by stageNames2 at
            // onlineStageNumber; Single fails unless exactly one object carries the Player1 tag.
            Assert.False(PhotonNetwork.CurrentRoom.IsOpen);
            Assert.Equal(StageSelect.stageNames2[StageSelect.onlineStageNumber], Engine.SceneName);
            Assert.Equal("Player1", GameObject.FindGameObjectsWithTag("Player1").Single().tag);
        }

        [Fact]
        public void JoiningTheOtherPlayersRoomMakesUsPlayerTwo()
        {
            // Alice opens a room first, so Search joins hers: we are neither server nor player 1,
            // and the menu plays its opponent-found sound.
            Do("other open Alice");
            Search();
            Assert.Equal("Opponent Found", Text("waitingStatusText").text);
            Assert.False(PhotonLobby.IamTheServer || PhotonLobby.isPlayer1);
            Assert.True(Heard(Object("Menu"), "opponent found"));
            // The stage and spawn come from her side. Our character is the P2 object, owned by our
            // view, placed at P2StartPoint's x and marked with the player 2 You text.
            Do("other stage Harbor", "other spawn 5", "wait 0.1");
            Assert.Equal("Harbor", Engine.SceneName);
            Assert.True(P2.GetComponent<PhotonView>().IsMine);
            Assert.Equal(Object("P2StartPoint").transform.position.x, P2.transform.position.x);
            Assert.True(Active("player2YouText") && !Active("player1YouText"));
        }

        [Fact]
        public void CancelWhileWaitingDisconnectsAndPutsThePanelsBack()
        {
            Search();
            // Cancelling while waiting disconnects, restores the find-opponent panel and leaves no
            // room behind.
            Do("press Cancel2 MenuPause", "wait 0.05");
            Assert.False(PhotonNetwork.IsConnected);
            Assert.True(Active("findOpponentPanel") && !Active("waitingForOpponentPanel"));
            Assert.Empty(PhotonCloud.Rooms);
        }

        [Fact]
        public void OnlineMatchGoesThroughRpcsToFirstToThreeAndThePlayAgainHandshake()
        {
            Match();
            UntilFight();
            Do("wait 0.1");
            // Both nicknames, the latency and the first-to-three text appear. Online, Cancel2 does
            // not stop time.
            Assert.Equal("Bob", Text("P1NickName").text);
            Assert.Equal("Alice", Text("P2NickName").text);
            Assert.StartsWith("Latency: ", Text("player1PingText").text);
            Assert.True(Active("player1YouText") && Active("onlineFT3Text"));
            Do("press Cancel2");
            Assert.Equal(1, Time.timeScale);

            // her hit's RPC runs on her copy and, as it reaches us, on ours: her bar and the particle come once
            Do("other hit lightKickBox", "other rpc lightKickBox HitBoxHitTheOpponent", "wait 0.1");
            // Her light kick takes 5% of P1's health (0.95 to three decimals), puts P1 in Hit2 and
            // gives her 0.03 super.
            Assert.Equal(0.95f, Bar("P1Health"), 3);
            Assert.Equal("Hit2", State(P1));
            Assert.Equal(0.03f, Bar("P2SuperBar"), 3);
            Assert.Single(Engine.Components<Transform>(), t => t.name == "hitParticle1(Clone)");
            // While she blocks, our N press leaves her health full and makes one block particle.
            Do("wait 0.6", "other rpc Sasha(Clone) SetBlockTrue", "press N", "wait 0.3");
            Assert.Equal(1f, Bar("P2Health"));
            Assert.Single(Engine.Components<Transform>(), t => t.name == "blockParticle(Clone)");
            // Holding back (Horizontal -1) blocks her kick2: health stays 0.95, the state begins
            // with BlockReact, and no stack trace through HitBox reaches the log.
            Do("other rpc Sasha(Clone) SetBlockFalse", "wait 0.6", "hold Horizontal -1", "wait 0.1", "other hit kick2Box", "hold Horizontal 0");
            Assert.Equal(0.95f, Bar("P1Health"), 3);
            Assert.StartsWith("BlockReact", State(P1));
            Assert.DoesNotContain(Engine.Log, line => line.Contains("at HitBox."));
            // Nine rounds, each won from 3% health with one N press. At three rounds per match
            // that makes three matches, hence "Wins: 3" and match and win counts of 3.
            for (int match = 1; match <= 3; match++)
                for (int round = 1; round <= 3; round++)
                {
                    UntilFight();
                    SetBar("P2Health", 0.03f);
                    Do("press N", "wait 0.5");
                    Assert.Equal(0f, Bar("P2Health"));
                }
            for (int i = 0; i < 900 && !Active("onlinePlayAgainPanel"); i++) Engine.Frame();
            Assert.Equal("Wins: 3", Text("player1VictoryNumberText").text);
            Assert.Equal(3, PlayerPrefs.GetInt("matches"));
            Assert.Equal(3, PlayerPrefs.GetInt("wins"));

            // Play again is a handshake: our click alone leaves us waiting on her decision. After
            // her Player2WantToPlayAgain RPC, another click closes the panel and resets the wins
            // to 0.
            Do("click RoundManager.CallPlayAgain");
            Assert.Equal("Waiting For Opponent Decision", Text("opponentStatusText").text);
            Assert.Equal("Play Again Selected", Text("player1WantToPlayAgainText").text);
            Do("other rpc RoundManager Player2WantToPlayAgain", "click RoundManager.CallPlayAgain");
            Assert.False(Active("onlinePlayAgainPanel"));
            Assert.Equal("Wins: 0", Text("player1VictoryNumberText").text);
        }

        [Fact]
        public void OpponentLeavingShowsItsPanelAndLeavingTheRoomReturnsToTheMenu()
        {
            Match();
            UntilFight();
            Do("other leave");
            // Her leaving shows both panels with Play Again disabled and time stopped. The
            // confirmed back-to-menu path then leaves the room and restores time scale 1.
            Assert.True(Active("opponentLeftPanel") && Active("onlinePlayAgainPanel"));
            Assert.Equal("You Opponent Left.", Text("opponentStatusText").text);
            Assert.False(Find<UnityEngine.UI.Button>("onlinePlayAgainButton").interactable);
            Assert.Equal(0, Time.timeScale);
            Do("click MenuPause.BackToMainMenu", "click MenuPause.ConfirmBackToMainMenu", "wait 0.1");
            Assert.Equal("Menu", Engine.SceneName);
            Assert.False(PhotonNetwork.InRoom);
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void NetworkErrorReturnsToTheSearchForAnotherOpponent()
        {
            Match();
            UntilFight();
            Do("other drop");
            // A drop sends us straight to the Menu scene. 0.05 seconds later the online and
            // find-opponent panels are open again, online mode stays on and the lobby music plays.
            Assert.Equal("Menu", Engine.SceneName);
            Do("wait 0.05");
            Assert.True(Active("onlinePanel") && Active("findOpponentPanel"));
            Assert.True(Menu.isOnline);
            Assert.True(Find<AudioSource>("onlineLobbyMusic").isPlaying);
        }
    }
}
