/*
 * Spawns the fighters for an offline match in Awake. Player 1 comes from the players prefab array
 * at Menu.player1Position. Player 2 comes from Menu.player2Position or, in training, from the
 * TrainingMode mannequin prefab. Each instance is placed at its tagged start point and retagged
 * "Player1" or "Player2", the tags other scripts look up in Start, and its characterName is copied
 * to the name label. Nickname objects are shown only online, where this script spawns nothing.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OfflineSpawner : MonoBehaviour
{
    private GameObject player1Starpoint;
    private GameObject player2Starpoint;

    public TextMeshProUGUI player1Name;
    public TextMeshProUGUI player2Name;

    public GameObject player1NickName;
    public GameObject player2NickName;

    public GameObject[] players;

    private void Awake()
    {
        if (Menu.isOffline)
        {
            player1NickName.SetActive(false);
            player2NickName.SetActive(false);
        }
        else
        {
            player1NickName.SetActive(true);
            player2NickName.SetActive(true);
        }

        player1Starpoint = GameObject.FindGameObjectWithTag("P1StartPoint");
        player2Starpoint = GameObject.FindGameObjectWithTag("P2StartPoint");

        if (Menu.isOffline)
        {
            GameObject childPlayer1 = Instantiate(players[Menu.player1Position], player1Starpoint.transform.position, Quaternion.identity);
            childPlayer1.transform.tag = "Player1";
            player1Name.text = childPlayer1.GetComponent<PlayerCharacteristics>().characterName;
            // The human-controlled side never runs the AI component.
            childPlayer1.GetComponent<ArtificialInteligence>().enabled = false;

            if (!Menu.training)
            {
                GameObject childPlayer2 = Instantiate(players[Menu.player2Position], player2Starpoint.transform.position, Quaternion.identity);
                childPlayer2.transform.tag = "Player2";
                player2Name.text = childPlayer2.GetComponent<PlayerCharacteristics>().characterName;

                // AI is switched on only when the menu asked for it; otherwise player 2 keeps
                // whatever enabled state its prefab has.
                if (Menu.artificialInteligence)
                {
                    childPlayer2.GetComponent<ArtificialInteligence>().enabled = true;
                }
            }
            else if (Menu.training)
            {
                GameObject childPlayer2 = Instantiate(FindObjectOfType<TrainingMode>().maniquin, player2Starpoint.transform.position, Quaternion.identity);
                childPlayer2.transform.tag = "Player2";
                player2Name.text = childPlayer2.GetComponent<PlayerCharacteristics>().characterName;

                if (Menu.artificialInteligence)
                {
                    childPlayer2.GetComponent<ArtificialInteligence>().enabled = true;
                }
            }
        }
    }
}
