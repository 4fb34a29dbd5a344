/*
 * Runs two-player online matchmaking from the menu. A search connects to Photon if needed, then
 * joins a random room or creates one capped at two players. Join order decides the roles: the
 * first player in a room is player 1 and the host. When the second player arrives, the host closes
 * the room and loads the chosen stage, and the other client follows through scene syncing. Any
 * disconnect returns the UI to the search panel.
 */
using System.Security.AccessControl;
using System.Xml.Serialization;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;

public class PhotonLobby : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// Static so the role picked here can still be read after the stage scene loads; OnJoinedRoom
    /// sets it from join order.
    /// </summary>
    public static bool isPlayer1;
    public static bool IamTheServer;

    private StageSelect stageSelect;
    public GameObject findOpponentPanel;
    public GameObject waitingStatusPanel;
    private Menu menu;
    public TextMeshProUGUI waitingStatusText;
    /// <summary>
    /// Set only by FindOpponent, so OnConnectedToMaster joins a room only after a search was asked
    /// for.
    /// </summary>
    bool isConnecting;
    const string gameVersion = "0.1";
    /// <summary>
    /// Used both as the room capacity and as the player count that means a match is ready.
    /// </summary>
    const int maxPlayerPerRoom = 2;

    public static int onlinePlayerPosition;
    
    void Awake()
    {
        // Lets the host's LoadLevel call bring the other client in the room to the same scene.
        PhotonNetwork.AutomaticallySyncScene = true;
        menu = FindObjectOfType<Menu>();
        stageSelect = FindObjectOfType<StageSelect>();
    }

    public void FindOpponent()
    {
        isConnecting = true;
        findOpponentPanel.SetActive(false);
        waitingStatusPanel.SetActive(true);
        waitingStatusText.text = "Searching Opponent...";
        // When already connected, the join happens at once; otherwise the connection finishes
        // later and OnConnectedToMaster does the join.
        if (PhotonNetwork.IsConnected)
        {
            PhotonNetwork.JoinRandomRoom();
        }
        else
        {
            PhotonNetwork.GameVersion = gameVersion;
            PhotonNetwork.ConnectUsingSettings();

        }

    }

    public void CancelSearch()
    {
        // Disconnecting raises OnDisconnected, which swaps the panels back to the search view.
        if (PhotonNetwork.IsConnected)
        {
            PhotonNetwork.Disconnect();
        }
    }


    #region monobehaviorpun callbaks
    public override void OnLeftRoom()
    {
        // Leaving a room ends the search entirely by dropping the connection.
        CancelSearch();
        Debug.Log("Leave Room");
        waitingStatusText.text = "You Left Lobby";
    }
    public override void OnLeftLobby()
    {
        CancelSearch();
        Debug.Log("Leave Lobby");
        waitingStatusText.text = "You Left Room";
    }
    public override void OnConnectedToMaster()
    {
        Debug.Log("Conected To Master");
        if (isConnecting)
        {
            PhotonNetwork.JoinRandomRoom();
        }
    }

    public override void OnDisconnected(DisconnectCause cause)
    {
        waitingStatusPanel.SetActive(false);
        findOpponentPanel.SetActive(true);
        Debug.Log(string.Format("Disconected due to: {0}", cause));
    }

    public override void OnJoinRandomFailed(short returnCode, string message)
    {
      Debug.Log("No Rooms avaliable \n Creating a new Room");
      // A null name lets the server pick one, and this client becomes the room's first occupant.
      PhotonNetwork.CreateRoom(null, new RoomOptions() { MaxPlayers = maxPlayerPerRoom});
    }

    public override void OnJoinedRoom()
    {
        Debug.Log("Client Successully joined a Room");


        // A full room on joining means this client came second, so it is player 2 and not the
        // host.
        if (PhotonNetwork.CurrentRoom.PlayerCount == maxPlayerPerRoom)
        {
           waitingStatusText.text = "Opponent Found";
           Debug.Log("Match is ready do Begin");
           IamTheServer = false;
           isPlayer1 = false;
           menu.audioSource.PlayOneShot(menu.onlineOpponentFoundSound);
        }
        else
        {
            waitingStatusText.text = "Waiting For Opponent";
            Debug.Log("Waiting For Opponent");
            IamTheServer = true;
            isPlayer1 = true;
        }

    }

    public override void OnPlayerEnteredRoom(Player newPlayer)
    {
        if (PhotonNetwork.CurrentRoom.PlayerCount == maxPlayerPerRoom)
        {
            
            // Closing the full room stops random joins from landing in it.
            PhotonNetwork.CurrentRoom.IsOpen = false;
            
            Debug.Log("Match is ready do Begin");
            waitingStatusText.text = "Opponent Found";
            menu.audioSource.PlayOneShot(menu.onlineOpponentFoundSound);
            // Only the host loads the stage; the other client follows through
            // AutomaticallySyncScene set in Awake.
            if (IamTheServer)
            {
                PhotonNetwork.LoadLevel(stageSelect.OnlineStageSelect());
            }
           
           
        }
    }
    #endregion
}
