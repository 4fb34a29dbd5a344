/*
 * Runs the in-match pause menu and the end-of-match menus. The pause button sets Time.timeScale to
 * 0, pauses the stage music and turns off RoundManager.playersMove; Resume restores time and
 * re-enables movement after a short delay if it was on before. Exits back to the menu scene pass
 * their intent through Menu's static flags, which Menu.Awake reads to open the right panel. Start
 * must run before Update, because it caches the scene objects and picks the pause input name from
 * the saved control type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuPause : MonoBehaviour
{
    private InGamePhotonLobby inGamePhotonLobby;
    private ArcadeModeManager arcadeModeManager;
    private RoundManager roundManager;

    public GameObject menuPausePanel;
    public GameObject tuturialModeMenuPausePanel;
    public GameObject offlinePlayAgainPanel;
    public GameObject onlinePlayAgainPanel;
    public GameObject confirmBackToMainMenuPanel;
    private GameObject tuturialFinishedPanel;
    public GameObject blackPanel;

    public Button backToCharacterSelectButton;
    public Button arcadeBackToCharacterSelectButton;
    public GameObject loadingPanel;

    private bool menuPauseWasActivated;
    private bool offlinePlayAgainWasActivated;
    private bool onlinePlayAgainWasActivated;

    /// <summary>
    /// Recorded by PauseGame to remember whether players could move when the game was paused;
    /// ActivePlayerMoves uses them after a resume and then clears them.
    /// </summary>
    private bool enablePlayersMove;
    private bool disablePlayersMove;

    public AudioSource stageMusic;

    private string pauseButton;

    private GameObject player1Health;
    private GameObject player2Health;

    private void Start()
    {

        inGamePhotonLobby = FindObjectOfType<InGamePhotonLobby>();

        arcadeModeManager = FindObjectOfType<ArcadeModeManager>();
        // Requires a TuturialMode in the scene; only its finished panel is kept, so PauseGame can
        // refuse to pause while it shows.
        tuturialFinishedPanel = FindObjectOfType<TuturialMode>().TuturialFinishedPanel;

        roundManager = FindObjectOfType<RoundManager>();

        // Stage music and both health bars are found by tag, so the scene needs objects tagged
        // StageMusic, P1Health and P2Health.
        stageMusic = GameObject.FindGameObjectWithTag("StageMusic").GetComponent<AudioSource>();

        player1Health = GameObject.FindGameObjectWithTag("P1Health");
        player2Health = GameObject.FindGameObjectWithTag("P2Health");

        loadingPanel.SetActive(false);

        // The cursor stays hidden during play and is shown only while the pause menu is open.
        Cursor.visible = false;

        // Arcade disables both back-to-character-select buttons, so arcade exits go through
        // ConfirmBackToMainMenu, which resets arcade progress.
        if (Menu.arcade == true)
        {
            backToCharacterSelectButton.interactable = false;
            arcadeBackToCharacterSelectButton.interactable = false;
        }

        // define the pause button for the selected control type
        if (PlayerPrefs.GetInt("controlType") == 1)
        {
            pauseButton = "Cancel2";
        }

        else if (PlayerPrefs.GetInt("controlType") == 2)
        {
            pauseButton = "Cancel3";
        }
    }


    private void Update()
    {
        // Online deactive pause button.
        if (Input.GetButtonDown(pauseButton) && Menu.isOnline == false)
        {
            PauseGame();
        }

        // back to main menu from the arcade's credits panel.
        if (Input.GetButtonDown(pauseButton) && arcadeModeManager.creditsPanel.activeInHierarchy == true)
        {
            ConfirmBackToMainMenu();
        }

        // Checks if currentSelectedGameObject is Null and, if It is, sets firstSelected as currentSelectedGameObject
        // the default button unity problem fix.
        if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == null)
            EventSystem.current.SetSelectedGameObject(EventSystem.current.firstSelectedGameObject);
    }

    private void PauseGame()
    {
        //pause
        if (menuPausePanel.activeInHierarchy == false && tuturialModeMenuPausePanel.activeInHierarchy == false && offlinePlayAgainPanel.activeInHierarchy == false && onlinePlayAgainPanel.activeInHierarchy == false && confirmBackToMainMenuPanel.activeInHierarchy == false && blackPanel.activeInHierarchy == false && arcadeModeManager.creditsPanel.activeInHierarchy == false && tuturialFinishedPanel.activeInHierarchy == false)
        {
            Time.timeScale = 0;
            stageMusic.Pause();

            if (Menu.tuturial == false)
            {
                menuPausePanel.SetActive(true);
            }

            else if (Menu.arcade == false)
            {
                tuturialModeMenuPausePanel.SetActive(true);
            }

            // Both health bars with a positive x scale means both players are still alive.
            // Movement is switched off either way, and the two flags record whether Resume should
            // switch it back on.
            if (RoundManager.playersMove == true && player1Health.transform.localScale.x > 0 && player2Health.transform.localScale.x > 0)
            {
                enablePlayersMove = true;
                disablePlayersMove = false;

                RoundManager.playersMove = false;
            }

            else
            {
                enablePlayersMove = false;
                disablePlayersMove = true;

                RoundManager.playersMove = false;
            }

            Cursor.visible = true;
        }

        //resume
        else if (menuPausePanel.activeInHierarchy == true || tuturialModeMenuPausePanel.activeInHierarchy == true)
        {
            Cursor.visible = false;

            Resume();
        }

    }

    /// <summary>
    /// Restores time before starting ActivePlayerMoves, because WaitForSeconds counts scaled time
    /// and would never finish while timeScale is 0.
    /// </summary>
    public void Resume()
    {

        if (Menu.tuturial == false)
        {
            menuPausePanel.SetActive(false);
        }

        else
        {
            tuturialModeMenuPausePanel.SetActive(false);
        }

        Time.timeScale = 1;

        StartCoroutine("ActivePlayerMoves");

        Cursor.visible = false;

        // Music resumes only when RoundManager allows it.
        if (RoundManager.playStageMusicOnResume) { stageMusic.Play(); }
    }

    IEnumerator ActivePlayerMoves()
    {
        yield return new WaitForSeconds(0.1f);

        if (enablePlayersMove == true)
        {
            RoundManager.playersMove = true;
        }
        else if (disablePlayersMove == true)
        {
            RoundManager.playersMove = false;
        }

        // Both flags are cleared so a later resume cannot apply a stale choice.
        enablePlayersMove = false;
        disablePlayersMove = false;
    }

    /// <summary>
    /// Notes which panel was open, opens the confirmation panel, and hides every panel that can
    /// lead here.
    /// </summary>
    public void BackToMainMenu()
    {
        if (menuPausePanel.activeInHierarchy == true || tuturialModeMenuPausePanel.activeInHierarchy == true)
        {
            menuPauseWasActivated = true;
            offlinePlayAgainWasActivated = false;
            onlinePlayAgainWasActivated = false;

        }

        else if (offlinePlayAgainPanel.activeInHierarchy == true)
        {
            menuPauseWasActivated = false;
            offlinePlayAgainWasActivated = true;
            onlinePlayAgainWasActivated = false;
        }

        else if (onlinePlayAgainPanel.activeInHierarchy == true)
        {
            menuPauseWasActivated = false;
            offlinePlayAgainWasActivated = false;
            onlinePlayAgainWasActivated = true;
        }

        confirmBackToMainMenuPanel.SetActive(true);
        
        if (Menu.tuturial == false)
        {
            menuPausePanel.SetActive(false);
        }

        else
        {
            tuturialModeMenuPausePanel.SetActive(false);
        }
        
        offlinePlayAgainPanel.SetActive(false);
        onlinePlayAgainPanel.SetActive(false);
    }

    public void ConfirmBackToMainMenu()
    {
        // Time.timeScale is global and survives scene loads, so it is reset before any exit.
        Time.timeScale = 1;

        // Online: restore the round count from RoundManager.auxRoundNumber and leave the Photon
        // room. If PhotonNetwork reports no room, the menu scene is loaded directly.
        if (Menu.isOnline == true)
        {
            RoundManager.roundNumbers = RoundManager.auxRoundNumber;

            Menu.backToSearchOtherOpponentsOnlie = false;
            inGamePhotonLobby.LeaveRoom();
        }

        if (Photon.Pun.PhotonNetwork.InRoom == false && Menu.isOnline == true)
        {
            RoundManager.roundNumbers = RoundManager.auxRoundNumber;

            Menu.backToSearchOtherOpponentsOnlie = false;

            loadingPanel.SetActive(true);
            SceneManager.LoadScene("Menu");
        }

        if (Menu.isOffline == true)
        {
            loadingPanel.SetActive(true);

            Menu.arcade = false;
            arcadeModeManager.ResetArcadeMode();

            SceneManager.LoadScene("Menu");
        }
    }

    /// <summary>
    /// Reopens a panel chosen from the mode flags, checking tutorial first, then online, then
    /// whether the offline match has finished.
    /// </summary>
    public void CancelBackToMainMenu()
    {
        confirmBackToMainMenuPanel.SetActive(false);
        if (Menu.tuturial == true)
        {
            tuturialModeMenuPausePanel.SetActive(true);
        }
        else if (Menu.isOnline == true)
        {
            onlinePlayAgainPanel.SetActive(true);
        }
        else if (Menu.isOffline == true && RoundManager.matchFinished == true)
        {
            offlinePlayAgainPanel.SetActive(true);
        }
        else if (Menu.isOffline == true && RoundManager.matchFinished == false)
        {
            menuPausePanel.SetActive(true);
        }
    }

    public void BackToSearchOtherOpponents()
    {
        Time.timeScale = 1;

        // Set before the try block, so Menu.Awake opens the find-opponent view even when LeaveRoom
        // throws.
        Menu.backToSearchOtherOpponentsOnlie = true;

        try
        {
            RoundManager.roundNumbers = RoundManager.auxRoundNumber;

            Menu.backToSearchOtherOpponentsOnlie = true;

            inGamePhotonLobby.LeaveRoom();
        }

        catch (System.Exception e)
        {
            // not left through the lobby: back to the menu's search all the same
            Debug.LogError(e);
            loadingPanel.SetActive(true);
            SceneManager.LoadScene("Menu");
        }
    }

    /// <summary>
    /// Keeps the Menu mode flags, so Menu.Awake opens character select in the same mode.
    /// </summary>
    public void BackToCharacterSelect()
    {
        Time.timeScale = 1;

        Menu.backToSelectCharacter = true;
        loadingPanel.SetActive(true);

        SceneManager.LoadScene("Menu");
    }
}
