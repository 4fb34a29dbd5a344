/*
 * Drives the main menu scene by switching UI panels on and off, swapping between three music
 * tracks, and recording the chosen game mode in public static flags that outlive scene loads and
 * are read by other scripts such as MenuPause. Button handlers move forward between panels and set
 * the mode flags. Update maps the cancel button to the matching back handler by testing which
 * panel is active, in a fixed priority order. Awake restores the right panel when the scene is
 * reloaded with backToSelectCharacter or backToSearchOtherOpponentsOnlie set, and clears those
 * flags once used. Update also keeps a UI element selected and shows the character-select 3D
 * objects only while that panel is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Photon.Pun;
using UnityEngine.Video;

public class Menu : MonoBehaviour
{
    /// <summary>
    /// Found in Awake; Update reads its findOpponentPanel and calls CancelSearch on it, so the
    /// scene needs a PhotonLobby.
    /// </summary>
    PhotonLobby photonLobby;

    public AudioSource menuMusic;
    public AudioSource characterSelectMusic;
    public AudioSource onlineLobbyMusic;
    /// <summary>
    /// Overwritten in Awake with the AudioSource on this same GameObject, so any value set in the
    /// inspector is replaced; it plays the one-shot confirm and back sounds.
    /// </summary>
    public AudioSource audioSource;
    public AudioClip confirmSound;
    public AudioClip backSound;
    public AudioClip confirmSelectSound;
    public AudioClip onlineOpponentFoundSound;

    /// <summary>
    /// Static mode flags keep their values across scene loads, so the match scene and MenuPause can
    /// read the mode chosen here (MenuPause reads arcade, tuturial, isOnline and isOffline). Most
    /// forward handlers write every flag at once, so values left over from an earlier path are
    /// overwritten.
    /// </summary>
    public static bool artificialInteligence;
    /// <summary>
    /// Written only by SetDifficult; VSBattleToPVCCharacterSelect does not set it, so that route
    /// keeps the last chosen level, or 0 if none was ever chosen.
    /// </summary>
    public static float AILevel;
    public static bool isOnline;
    public static bool isOffline = true;
    public static bool arcade;
    public static bool training;
    public static bool vsBattle;
    public static bool pvp;
    public static bool quickMatch;
    public static bool freeTraining;
    public static bool tuturial;
    /// <summary>
    /// Set by MenuPause.BackToCharacterSelect before it reloads the "Menu" scene; Awake reads it
    /// and clears it.
    /// </summary>
    public static bool backToSelectCharacter;
    /// <summary>
    /// Set by MenuPause.BackToSearchOtherOpponents before the menu reloads; Awake reads it and
    /// clears it.
    /// </summary>
    public static bool backToSearchOtherOpponentsOnlie;
    /// <summary>
    /// Cleared by every back handler that leaves character or stage select; Update shows the player
    /// 2 position holder while this is true.
    /// </summary>
    public static bool player1Selected;
    public static bool player2Selected;
    public static int arcadeStageNumber = 1; // used to keep track of stage number in arcade mode.
    public static int player1Position;
    public static int player2Position;

    public GameObject fpsText;

    public GameObject mainMenuPanel;

    public GameObject onlinePanel;
    public GameObject characterSelectPanel;
    public GameObject nameInputPanel;
    public GameObject findOpponentPanel;
    public GameObject waitingForOpponentPanel;

    public GameObject OfflinePanel;
    public GameObject vsBattlePanel;
    public GameObject stageSelectPanel;

    public GameObject optionsPanel;
    public GameObject gameSettingsPanel;
    public GameObject moveListPanel;
    public GameObject inputsPanel;
    public GameObject keybowardPanel;
    public GameObject controllerPanel;
    public GameObject psControllerPanel;
    public GameObject xboxControllerPanel;
    public GameObject confirmQuitPanel;
    public GameObject backToMenuTittle;

    public GameObject difficultPanel;
    public GameObject backGroundPanel;
    public GameObject trainingModesPanel;
    public GameObject loadingPanel;
    public GameObject player2PositionHolder;
    public GameObject characterSelectModels;
    public GameObject mysteriousCharaterPanel;
    public GameObject scene;

    public GameObject historyPanel;


    private void Awake()
    {
        // FindObjectOfType returns the first active PhotonLobby in the loaded scenes.
        photonLobby = FindObjectOfType<PhotonLobby>();

        audioSource = GetComponent<AudioSource>();

        // Every load of the menu scene restarts the arcade stage count at 1.
        arcadeStageNumber = 1;

        findOpponentPanel.SetActive(false);

        // Clears OnlineSpawner's static flag on every menu load, so a value left by a previous
        // match does not carry over.
        OnlineSpawner.onlinePlayersAlredyInstantieted = false;

        // Normal entry, with neither return flag set: show the main menu and play only the menu
        // music.
        if (backToSelectCharacter == false && backToSearchOtherOpponentsOnlie == false)
        {
            mainMenuPanel.SetActive(true);
            findOpponentPanel.SetActive(false);

            menuMusic.Play();
            characterSelectMusic.Stop();
            onlineLobbyMusic.Stop();
        }

        else
        {
            mainMenuPanel.SetActive(false);
        }

        // Return from a match through BackToCharacterSelect: open character select directly with
        // the mode flags unchanged, so the same mode continues. Clearing the flag here makes the
        // next plain reload start at the main menu again.
        if (backToSelectCharacter == true)
        {
            characterSelectPanel.SetActive(true);
            backGroundPanel.SetActive(false);

            backToSelectCharacter = false;

            menuMusic.Stop();
            characterSelectMusic.Play();
            onlineLobbyMusic.Stop();
        }

        // Return from an online match to look for a new opponent: force the online-only flag set
        // and open the online panel with the find-opponent view showing.
        if(backToSearchOtherOpponentsOnlie == true)
        {
            backToSearchOtherOpponentsOnlie = false;
            isOnline = true;
            artificialInteligence = false;
            isOffline = false;
            arcade = false;
            training = false;
            tuturial = false;
            freeTraining = false;
            quickMatch = false;
            vsBattle = false;
            pvp = false;

            characterSelectPanel.SetActive(false);

            mainMenuPanel.SetActive(false);
            onlinePanel.SetActive(true);
            findOpponentPanel.SetActive(true);

            menuMusic.Stop();
            characterSelectMusic.Stop();
            onlineLobbyMusic.Play();
        }

        // Writes a default control type of 1 on first run; MenuPause maps 1 to the "Cancel2" pause
        // button and 2 to "Cancel3".
        if (PlayerPrefs.HasKey("controlType") == false)
        {
            PlayerPrefs.SetInt("controlType", 1);
            PlayerPrefs.Save();
        }

        // Same default for player 2's control type.
        if(PlayerPrefs.HasKey("player2ControlType") == false)
        {
            PlayerPrefs.SetInt("player2ControlType", 1);
            PlayerPrefs.Save();
        }

        // Hidden on every load; only DifficultToArcadeCharacterSelect turns it on.
        historyPanel.SetActive(false);
    }

    private void Start()
    {
    }


    private void Update()
    {
        // go back/cancel button
        if (Input.GetButtonDown("Cancel2 MenuPause"))
        {
            // The back sound plays on every cancel press, even when none of the branches below
            // matches.
            audioSource.PlayOneShot(backSound);

            // The chain runs from the innermost online panels outward, and the first active panel
            // wins, so one back handler runs per press. Reordering changes which handler runs when
            // several listed panels are active at once, such as findOpponentPanel inside
            // onlinePanel.
            if (waitingForOpponentPanel.activeInHierarchy == true)
            {
                WaitingForOpponentBackToFindOpponent();
            }

            else if (findOpponentPanel.activeInHierarchy == true)
            {
                FindOpponentBackToNameInput();
            }

            else if (nameInputPanel.activeInHierarchy == true)
            {
                NameInputBackToMainMenu();
            }
            
            // back from online character select scene
            else if (characterSelectPanel.activeInHierarchy == true && isOnline == true)
            {
                CharacterSelectBackToMainMenu();
            }

            //back from offline character select scene.
            else if (characterSelectPanel.activeInHierarchy == true && isOffline == true && pvp == false && training == false) 
            {
                CharacterSelectBackToDifficul();
            }

            //back from offline pvp character select scene.
            else if (characterSelectPanel.activeInHierarchy == true && isOffline == true && pvp == true)
            {
                CharacterSelectBackToVSBattle();
            }

            else if (OfflinePanel.activeInHierarchy == true)
            {
                OfflineBackToMainMenu();
            }

            //back from training modes menu.
            else if(trainingModesPanel.activeInHierarchy == true)
            {
                TrainingModesBackToMainMenu();
            }
            
            //back from stage select panel.
            else if(stageSelectPanel.activeInHierarchy == true)
            {
                StageSelectBackToCharacterSelect();
            }

            else if (characterSelectPanel.activeInHierarchy == true && isOffline == true && training == false)
            {
                CharacterSelectBackToVSBattle();
            }

            else if (vsBattlePanel.activeInHierarchy == true)
            {
                VSBattleBackToOffiline();
            }

            else if (characterSelectPanel.activeInHierarchy == true && quickMatch == true && training == false)
            {
                CharacterSelectBackToDifficul();
            }

            else if (difficultPanel.activeInHierarchy == true && quickMatch == true)
            {
                DifficultBackToVSBattle();
            }

            else if (difficultPanel.activeInHierarchy == true && arcade == true)
            {
                DiffucultBackToOffline();
            }

            else if (characterSelectPanel.activeInHierarchy == true && training == true)
            {
                CharacterSelectBackToTrainingModes();
            }

            // back from controller panel.
            else if (controllerPanel.activeInHierarchy == true)
            {
                ControllerBackToInputs();
            }
            // back from keybowardPanel.
            else if (keybowardPanel.activeInHierarchy == true)
            {
                KeyBowardBackToInputs();
            }
            //back from inputs panel.
            else if (inputsPanel.activeInHierarchy == true)
            {
                InputsBackToOptions();
            }
            //back from move list panel.
            else if (moveListPanel.activeInHierarchy == true)
            {
                MoveListBackToOptions();
            }

            //back from game settings panel.
            else if (gameSettingsPanel.activeInHierarchy == true)
            {
                GameSettingsBackToOptions();
            }

            //back from options panel.
            else if (optionsPanel.activeInHierarchy == true)
            {
                OptionsBackToMainMenu();
            }

            //back from main menu panel to title.
            else if (mainMenuPanel.activeInHierarchy == true)
            {
                MainMenuToTittle();
            }


            // Checked after the chosen back handler has run, so it sees the panel state that
            // handler left; if the lobby's find-opponent panel is still active, its search is
            // cancelled.
            if (photonLobby.findOpponentPanel.activeInHierarchy == true || photonLobby.findOpponentPanel.activeInHierarchy == true)
            {
                photonLobby.CancelSearch();
            }
        }

        // Check if currentSelectedGameObject is Null and, if It is, set firstSelected as currentSelectedGameObject
        // fix for the default button Unity issue
        if (EventSystem.current.currentSelectedGameObject == null)
            EventSystem.current.SetSelectedGameObject(EventSystem.current.firstSelectedGameObject);

        if (EventSystem.current.currentSelectedGameObject == null)
            EventSystem.current.SetSelectedGameObject(EventSystem.current.firstSelectedGameObject);

        // The player 2 cursor holder shows during character select in pvp, or in any mode once
        // player1Selected is true; it is hidden everywhere else.
        if((characterSelectPanel.activeInHierarchy == true && pvp == true) || (characterSelectPanel.activeInHierarchy && player1Selected == true))
        {
            player2PositionHolder.SetActive(true);
        }

        else
        {
            player2PositionHolder.SetActive(false);
        }

        // The 3D preview objects follow the character select panel every frame, so handlers only
        // need to toggle the panel itself.
        if (characterSelectPanel.activeInHierarchy == true)
        {
            characterSelectModels.SetActive(true);
            mysteriousCharaterPanel.SetActive(true);
            scene.SetActive(true);
        }

        else
        {
            characterSelectModels.SetActive(false);
            mysteriousCharaterPanel.SetActive(false);
            scene.SetActive(false);
        }

        // While the horizontal axis is not fully pressed, a coroutine starts each frame to catch
        // the moment it reaches 1 or -1.
        if (Input.GetAxisRaw("Horizontal MenuPause") != 1 && Input.GetAxisRaw("Horizontal MenuPause") != -1)
        {
            StartCoroutine("AxisDown");
        }

    }


    /// <summary>
    /// Detects a fresh horizontal press and swaps between the PlayStation and Xbox controller
    /// layout panels. Left and right do the same thing, and nothing changes unless one of those two
    /// panels is active.
    /// </summary>
    IEnumerator AxisDown()
    {
        // 0.001 seconds is shorter than one frame, so the coroutine resumes on the next frame. It
        // then compares that frame's axis with the neutral reading that started it, which turns
        // the axis into a press edge.
        yield return new WaitForSeconds(0.001f);

        if (Input.GetAxisRaw("Horizontal MenuPause") == 1 || Input.GetAxisRaw("Horizontal MenuPause") == -1)
        {
            //muda de painel ao inves de checar o button index da opç~ao selecionada, para n~ao precisar reordenar o index do paine. " outdate code"

            if (psControllerPanel.activeInHierarchy == true)
            {
                psControllerPanel.SetActive(false);
                xboxControllerPanel.SetActive(true);
            }

            else if (xboxControllerPanel.activeInHierarchy == true)
            {
                xboxControllerPanel.SetActive(false);
                psControllerPanel.SetActive(true);
            }

        }
    }

    // back from Character Select
    public void CharacterSelectBackToMainMenu()
    {
        artificialInteligence = false;
        isOffline = false;
        isOnline = false;
        arcade = false;
        training = false;
        tuturial = false;
        freeTraining = false;
        quickMatch = false;
        vsBattle = false;
        pvp = false;

        player1Selected = false;
        player2Selected = false;

        menuMusic.Play();
        characterSelectMusic.Stop();
        onlineLobbyMusic.Stop();

        characterSelectPanel.SetActive(false);

        backGroundPanel.SetActive(true);
        mainMenuPanel.SetActive(true);

    }

    // back from Character Select Scene to Training Modes Panel
    private void CharacterSelectBackToTrainingModes()
    {
        
        player1Selected = false;
        player2Selected = false;


        menuMusic.Play();
        characterSelectMusic.Stop();
        onlineLobbyMusic.Stop();

        characterSelectPanel.SetActive(false);

        backGroundPanel.SetActive(true);
        trainingModesPanel.SetActive(true);

    }



    //Online Buttons
    public void MainMenuToOnlineCharacterSelect()
    {
        isOnline = true;
        artificialInteligence = false;
        isOffline = false;
        arcade = false;
        training = false;
        tuturial = false;
        freeTraining = false;
        quickMatch = false;
        vsBattle = false;
        pvp = false;

        audioSource.PlayOneShot(confirmSound);

        menuMusic.Stop();
        characterSelectMusic.Play();
        onlineLobbyMusic.Stop();

        mainMenuPanel.SetActive(false);

        characterSelectPanel.SetActive(true);
        backGroundPanel.SetActive(false);

        findOpponentPanel.SetActive(false);

    }

    /// <summary>
    /// Full reset of mode flags and selections when leaving the online panel.
    /// </summary>
    public void NameInputBackToMainMenu()
    {

        artificialInteligence = false;
        isOffline = false;
        isOnline = false;
        arcade = false;
        training = false;
        tuturial = false;
        freeTraining = false;
        quickMatch = false;
        vsBattle = false;
        pvp = false;

        player1Selected = false;
        player2Selected = false;

        menuMusic.Play();
        characterSelectMusic.Stop();
        onlineLobbyMusic.Stop();

        onlinePanel.SetActive(false);
        mainMenuPanel.SetActive(true);
        backGroundPanel.SetActive(true);
    }

    public void FindOpponentBackToNameInput()
    {
        // If either SetActive call throws, the catch closes the whole online panel and shows the
        // main menu instead.
        try
        {
            findOpponentPanel.SetActive(false);

            nameInputPanel.SetActive(true);
        }

        catch (Exception)
        {
            findOpponentPanel.SetActive(false);
            onlinePanel.SetActive(false);
            mainMenuPanel.SetActive(true);
        }
    }

    public void WaitingForOpponentBackToFindOpponent()
    {
        // Same fallback as FindOpponentBackToNameInput: on an exception the player lands on the
        // main menu.
        try
        {
            waitingForOpponentPanel.SetActive(false);

            findOpponentPanel.SetActive(true);
        }


        catch (Exception)
        {
            waitingForOpponentPanel.SetActive(false);
            onlinePanel.SetActive(false);
            mainMenuPanel.SetActive(true);
        }
    }

    //Offline Buttons

    public void MainMenuToOffline()
    {
        isOffline = false;

        audioSource.PlayOneShot(confirmSound);

        mainMenuPanel.SetActive(false);

        OfflinePanel.SetActive(true);
    }

    public void OfflineBackToMainMenu()
    {
        artificialInteligence = false;
        isOffline = false;
        isOnline = false;
        arcade = false;
        training = false;
        tuturial = false;
        freeTraining = false;
        quickMatch = false;
        vsBattle = false;
        pvp = false;

        OfflinePanel.SetActive(false);

        mainMenuPanel.SetActive(true);
    }

    /// <summary>
    /// Arcade flags are set here, before difficulty is chosen, because SetDifficult reads arcade to
    /// decide which character select to open.
    /// </summary>
    public void OfflineToArcadeDifficult()
    {

        artificialInteligence = true;
        isOffline = true;
        arcade = true;
        isOnline = false;
        training = false;
        tuturial = false;
        freeTraining = false;
        quickMatch = false;
        vsBattle = false;
        pvp = false;

        audioSource.PlayOneShot(confirmSound);

        OfflinePanel.SetActive(false);

        difficultPanel.SetActive(true);

    }

    /// <summary>
    /// Leaves the arcade flags set; the next Offline forward handler overwrites them.
    /// </summary>
    public void DiffucultBackToOffline()
    {
        difficultPanel.SetActive(false);

        OfflinePanel.SetActive(true);
    }

    /// <summary>
    /// Quick match against the AI, reached from SetDifficult when quickMatch is true.
    /// </summary>
    public void DifficultToPVCCharacterSelect()
    {
        quickMatch = true;
        artificialInteligence = true;
        isOffline = true;
        vsBattle = true;
        isOnline = false;
        arcade = false;
        training = false;
        tuturial = false;
        freeTraining = false;
        pvp = false;
        audioSource.PlayOneShot(confirmSound);

        menuMusic.Stop();
        characterSelectMusic.Play();
        onlineLobbyMusic.Stop();

        difficultPanel.SetActive(false);

        characterSelectPanel.SetActive(true);
        backGroundPanel.SetActive(false);
    }

    public void DifficultToArcadeCharacterSelect()
    {
        arcade = true;
        artificialInteligence = true;
        isOffline = true;
        isOnline = false;
        training = false;
        tuturial = false;
        freeTraining = false;
        quickMatch = false;
        vsBattle = false;
        pvp = false;
        audioSource.PlayOneShot(confirmSound);

        menuMusic.Stop();
        characterSelectMusic.Play();
        onlineLobbyMusic.Stop();

        difficultPanel.SetActive(false);

        characterSelectPanel.SetActive(true);
        backGroundPanel.SetActive(false);

        // The history panel appears only on the arcade route; CharacterSelectBackToDifficul hides
        // it again.
        historyPanel.SetActive(true);
    }

    public void CharacterSelectBackToDifficul()
    {
        player1Selected = false;
        player2Selected = false;

        menuMusic.Play();
        characterSelectMusic.Stop();
        onlineLobbyMusic.Stop();

        characterSelectPanel.SetActive(false);
        backGroundPanel.SetActive(true);

        difficultPanel.SetActive(true);

        // Backing out of arcade character select discards the arcade progress kept in
        // ArcadeModeManager's static arrays.
        if (arcade)
        {
            ResetArcadeMode();
        }

        historyPanel.SetActive(false);
    }

    /// <summary>
    /// Zeroes every entry of ArcadeModeManager's static stagePosition and characterPositions arrays
    /// and sets arcadeStageNumber back to 1.
    /// </summary>
    public void ResetArcadeMode()
    {
        for (int i = 0; i < ArcadeModeManager.stagePosition.Length; i++)
        {
            ArcadeModeManager.stagePosition[i] = 0;
            arcadeStageNumber = 1;
        }
        for (int i = 0; i < ArcadeModeManager.characterPositions.Length; i++)
        {
            ArcadeModeManager.characterPositions[i] = 0;
        }
    }


    /// <summary>
    /// Sets vsBattle but leaves pvp and quickMatch false until the VS submenu picks one of them.
    /// </summary>
    public void OfflineToVSBattle()
    {
        isOffline = true;
        vsBattle = true;
        artificialInteligence = false;
        isOnline = false;
        arcade = false;
        training = false;
        tuturial = false;
        freeTraining = false;
        quickMatch = false;
        pvp = false;

        audioSource.PlayOneShot(confirmSound);

        OfflinePanel.SetActive(false);

        vsBattlePanel.SetActive(true);
    }

    public void VSBattleBackToOffiline()
    {
        vsBattlePanel.SetActive(false);

        OfflinePanel.SetActive(true);
    }

    /// <summary>
    /// Local two-player mode: no AI, and the player 2 cursor is placed on the grid.
    /// </summary>
    public void VSBattleToPVPCharacterSelect()
    {
        pvp = true;
        isOffline = true;
        vsBattle = true;
        artificialInteligence = false;
        isOnline = false;
        arcade = false;
        training = false;
        tuturial = false;
        freeTraining = false;
        quickMatch = false;
        audioSource.PlayOneShot(confirmSound);

        menuMusic.Stop();
        characterSelectMusic.Play();
        onlineLobbyMusic.Stop();

        vsBattlePanel.SetActive(false);

        characterSelectPanel.SetActive(true);
        backGroundPanel.SetActive(false);

        // Needs an active Player2Select in the scene. The row and column are written before
        // Player2SelecterStartPosition is called, so the call sees the reset values (row 0, column
        // 5).
        Player2Select player2Select = FindObjectOfType<Player2Select>();

        player2Select.currentRow = 0;
        player2Select.currentCol = 5;

        player2Select.Player2SelecterStartPosition();
    }

    /// <summary>
    /// Same flags as VSBattleToDifficult but skips the difficulty panel, so AILevel keeps whatever
    /// it already holds.
    /// </summary>
    public void VSBattleToPVCCharacterSelect()
    {
        quickMatch = true;
        artificialInteligence = true;
        isOffline = true;
        vsBattle = true;
        isOnline = false;
        arcade = false;
        training = false;
        tuturial = false;
        freeTraining = false;
        pvp = false;
        audioSource.PlayOneShot(confirmSound);

        menuMusic.Stop();
        characterSelectMusic.Play();
        onlineLobbyMusic.Stop();

        vsBattlePanel.SetActive(false);

        characterSelectPanel.SetActive(true);
        backGroundPanel.SetActive(false);
    }

    public void CharacterSelectBackToVSBattle()
    {
        player1Selected = false;
        player2Selected = false;

        menuMusic.Play();
        characterSelectMusic.Stop();
        onlineLobbyMusic.Stop();

        characterSelectPanel.SetActive(false);
        backGroundPanel.SetActive(true);

        vsBattlePanel.SetActive(true);
    }


    /// <summary>
    /// Mode flags and selections are left as they are; only the panels change.
    /// </summary>
    public void CharacterSelectToStageSelect()
    {   
        audioSource.PlayOneShot(confirmSound);
        
        characterSelectPanel.SetActive(false);
        backGroundPanel.SetActive(true);

        stageSelectPanel.SetActive(true);
    }

    public void StageSelectBackToCharacterSelect()
    {

        player1Selected = false;
        player2Selected = false;

        stageSelectPanel.SetActive(false);

        characterSelectPanel.SetActive(true);
        backGroundPanel.SetActive(false);

        // Only pvp puts the second cursor back at row 0, column 5; other modes leave Player2Select
        // untouched.
        if (pvp == true)
        {
            Player2Select player2Select = FindObjectOfType<Player2Select>();

            player2Select.currentRow = 0;
            player2Select.currentCol = 5;

            player2Select.Player2SelecterStartPosition();
        }
    }

    /// <summary>
    /// Sets quickMatch so that SetDifficult routes the chosen level to
    /// DifficultToPVCCharacterSelect.
    /// </summary>
    public void VSBattleToDifficult()
    {
        quickMatch = true;
        artificialInteligence = true;
        isOffline = true;
        vsBattle = true;
        isOnline = false;
        arcade = false;
        training = false; 
        tuturial = false;
        freeTraining = false;
        pvp = false;
        audioSource.PlayOneShot(confirmSound);

        vsBattlePanel.SetActive(false);

        difficultPanel.SetActive(true);
    }

    public void DifficultBackToVSBattle()
    {
        player1Selected = false;
        player2Selected = false;

        difficultPanel.SetActive(false);

        vsBattlePanel.SetActive(true);
    }


    //Training Buttons

    public void MainMenuToTrainingModes()
    {
        isOffline = true;
        training = true;
        tuturial = false;
        freeTraining = false;
        artificialInteligence = false;
        isOnline = false;
        arcade = false;
        quickMatch = false;
        vsBattle = false;
        pvp = false;
        audioSource.PlayOneShot(confirmSound);

        mainMenuPanel.SetActive(false);

        trainingModesPanel.SetActive(true);
    }

    /// <summary>
    /// Called only from Update's cancel chain.
    /// </summary>
    private void TrainingModesBackToMainMenu()
    {
        artificialInteligence = false;
        isOffline = false;
        isOnline = false;
        arcade = false;
        training = true;
        tuturial = false;
        freeTraining = false;
        quickMatch = false;
        vsBattle = false;
        pvp = false;

        trainingModesPanel.SetActive(false);

        mainMenuPanel.SetActive(true);
    }


    /// <summary>
    /// Changes only the sub-mode flags; the rest keep the values MainMenuToTrainingModes set.
    /// </summary>
    public void TrainingModesToFreeTraingCharacterSelect()
    {
        freeTraining = true;
        tuturial = false;
        audioSource.PlayOneShot(confirmSound);

        menuMusic.Stop();
        characterSelectMusic.Play();
        onlineLobbyMusic.Stop();

        trainingModesPanel.SetActive(false);

        characterSelectPanel.SetActive(true);
        backGroundPanel.SetActive(false);
    }


    public void TrainingModesToTuturialTraingCharacterSelect()
    {
        freeTraining = false;
        tuturial = true;
        audioSource.PlayOneShot(confirmSound);

        menuMusic.Stop();
        characterSelectMusic.Play();
        onlineLobbyMusic.Stop();

        trainingModesPanel.SetActive(false);

        characterSelectPanel.SetActive(true);
        backGroundPanel.SetActive(false);
    }








    //Options Buttons

    public void MainMenuToOptions()
    {
        audioSource.PlayOneShot(confirmSound);

        mainMenuPanel.SetActive(false);

        optionsPanel.SetActive(true);
    }

    public void OptionsBackToMainMenu()
    {
        optionsPanel.SetActive(false);

        mainMenuPanel.SetActive(true);
    }

    // Options > Game Settings
    public void OptionsToGameSettings()
    {
        audioSource.PlayOneShot(confirmSound);

        optionsPanel.SetActive(false);

        gameSettingsPanel.SetActive(true);
    }
    /// <summary>
    /// When reached by cancel, the confirm sound plays on top of the back sound Update already
    /// played.
    /// </summary>
    public void GameSettingsBackToOptions()
    {
        audioSource.PlayOneShot(confirmSound );

        gameSettingsPanel.SetActive(false);

        optionsPanel.SetActive(true);
    }


    //Options > Inputs
    public void OptionsToInputs()
    {
        audioSource.PlayOneShot(confirmSound);

        optionsPanel.SetActive(false);

        inputsPanel.SetActive(true);
    }

    public void InputsBackToOptions()
    {
        inputsPanel.SetActive(false);

        optionsPanel.SetActive(true);
    }


    //Options > Move List
    public void OptionsToMoveList()
    {
        audioSource.PlayOneShot(confirmSound);

        optionsPanel.SetActive(false);

        moveListPanel.SetActive(true);
    }

    public void MoveListBackToOptions()
    {
        moveListPanel.SetActive(false);

        optionsPanel.SetActive(true);
    }


    // Options > Input > Keybowars
    public void InputsToKeyBoward()
    {
        audioSource.PlayOneShot(confirmSound);

        inputsPanel.SetActive(false);

        keybowardPanel.SetActive(true);
    }

    public void KeyBowardBackToInputs()
    {
        keybowardPanel.SetActive(false);

        inputsPanel.SetActive(true);
    }

    // Options > Input > Controller
    public void InputsToController()
    {
        audioSource.PlayOneShot(confirmSound);

        inputsPanel.SetActive(false);

        controllerPanel.SetActive(true);
    }

    public void ControllerBackToInputs()
    {
        controllerPanel.SetActive(false);

        inputsPanel.SetActive(true);
    }





    // Tittle Buttons


    public void MainMenuToConfirmQuit()
    {
        audioSource.PlayOneShot(backSound);
        mainMenuPanel.SetActive(false);

        confirmQuitPanel.SetActive(true);
    }

    /// <summary>
    /// Reached by cancel from the main menu, so the back sound plays twice: once from Update and
    /// once here.
    /// </summary>
    public void MainMenuToTittle()
    {
        audioSource.PlayOneShot(backSound);
        mainMenuPanel.SetActive(false);

        backToMenuTittle.SetActive(true);
    }

    public void ConfirmQuitBackToMainMenu()
    {
        audioSource.PlayOneShot(confirmSound);

        confirmQuitPanel.SetActive(false);

        mainMenuPanel.SetActive(true);
    }

    public void MenuTittleBackToMainMenu()
    {
        audioSource.PlayOneShot(confirmSound);

        backToMenuTittle.SetActive(false);

        mainMenuPanel.SetActive(true);
    }

    public void QuitToDesktop()
    {
        audioSource.PlayOneShot(confirmSound);
        Application.Quit();
    }

    /// <summary>
    /// The loading panel is turned on before the "Start Scene" load is requested.
    /// </summary>
    public void BackToMenuTittle()
    {
        audioSource.PlayOneShot(confirmSound);
        loadingPanel.SetActive(true);
        SceneManager.LoadScene("Start Scene");
    }

    /// <summary>
    /// Takes the level from a difficulty button, stores it in AILevel, then opens character select
    /// for the current mode, checking arcade before quickMatch. If neither flag is set, only the
    /// level is stored and the panel stays open.
    /// </summary>
    public void SetDifficult(float level)
    {
        AILevel = level;

        if(arcade == true)
        {
            DifficultToArcadeCharacterSelect();
        }

        else if (quickMatch == true)
        {
            DifficultToPVCCharacterSelect();
        }
    }
}
