/*
 * Spawns the local player's networked fighter when the match is online. Awake caches the
 * PhotonView and OfflineSpawner, and only if Menu.isOnline is set calls InstatieteOnlinePlayers.
 * That method finds the two start points by tag and calls PhotonNetwork.Instantiate with the
 * prefab name at index PhotonLobby.onlinePlayerPosition in playersName. It places the fighter at
 * the P1 or P2 start point depending on PhotonLobby.isPlayer1.
 */
using Photon.Pun;
using UnityEngine;

public class OnlineSpawner : MonoBehaviourPun
{
    public string[] playersName;
    private  Transform player1Starpoint;
    private  Transform player2Starpoint;
    private  OfflineSpawner offlineSpawner;
    private  PhotonView photonView;
    public static bool onlinePlayersAlredyInstantieted;
    void Start()
    { 
          
    }

    void Awake()
    {
        photonView = GetComponent<PhotonView>();
        offlineSpawner = FindObjectOfType<OfflineSpawner>();
        
        if (Menu.isOnline)
        {
          InstatieteOnlinePlayers();
        }
        
    }

    private void InstatieteOnlinePlayers()
    {
        player1Starpoint = GameObject.FindGameObjectWithTag("P1StartPoint").transform;
        player2Starpoint = GameObject.FindGameObjectWithTag("P2StartPoint").transform;

        if (PhotonLobby.isPlayer1)
        {
            // The index must fall inside playersName, and both tagged start points must exist in
            // the scene.
            PhotonNetwork.Instantiate(playersName[PhotonLobby.onlinePlayerPosition], player1Starpoint.position,
                Quaternion.identity);
        }
        else
        {
            PhotonNetwork.Instantiate(playersName[PhotonLobby.onlinePlayerPosition], player2Starpoint.position,
                Quaternion.identity);
        }
    }
   
}
