/*
 * Handles Photon room events during an online match. If the opponent leaves, play freezes and the
 * play-again panel appears with its button disabled. A disconnect shows an error and sends the
 * player back to search, and LeaveRoom returns to the Menu scene.
 */
using Photon.Pun;
using Photon.Realtime;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InGamePhotonLobby : MonoBehaviourPunCallbacks
{
    public TextMeshProUGUI opponentStatusText;
    public Button onlinePlayAgainButton;

    private MenuPause menuPause;

    public GameObject opponentLeftPanel;

    private void Start()
    {
        menuPause = FindObjectOfType<MenuPause>();

        opponentStatusText.gameObject.SetActive(false);
    }

    public override void OnPlayerLeftRoom(Player otherPlayer)
    {
        // Any exception from these UI updates is caught and discarded, so the callback itself does
        // not throw.
        try
        {
            opponentStatusText.gameObject.SetActive(true);
            opponentLeftPanel.SetActive(true);

            opponentStatusText.text = "You Opponent Left.";

            Cursor.visible = true;
            Time.timeScale = 0;

            menuPause.onlinePlayAgainPanel.SetActive(true);
            onlinePlayAgainButton.interactable = false;
        }
        catch (Exception)
        {

        }
    }

    public void LeaveRoom()
    {
        // Inside a room, the Menu load waits for the OnLeftRoom callback; otherwise the Menu scene
        // loads at once.
        if (PhotonNetwork.InRoom)
        {
            PhotonNetwork.LeaveRoom();
            Debug.Log("Leave Room");
        }
        else
        {
            menuPause.loadingPanel.SetActive(true);
            SceneManager.LoadScene("Menu");
        }
    }

    public override void OnLeftRoom()
    {
        menuPause.loadingPanel.SetActive(true);
        SceneManager.LoadScene("Menu");
    }

    public override void OnDisconnected(DisconnectCause cause)
    {
        opponentStatusText.gameObject.SetActive(true);
        opponentStatusText.text = "Some Network Error Ocorred";

        menuPause.blackPanel.SetActive(false);
        menuPause.onlinePlayAgainPanel.SetActive(false);

        menuPause.BackToSearchOtherOpponents();
    }
}
