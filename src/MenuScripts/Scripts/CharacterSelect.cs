/*
 * Handles character picks by reading and writing static state on Menu, with
 * ArcadeModeManager.characterPositions for arcade and PhotonLobby.onlinePlayerPosition for online
 * play. Update mirrors Menu.player1Selected and player2Selected into the ready labels every frame.
 * SelectCharacter plays the confirm sound, then passes the slot to the handler of the first mode
 * flag that is set, checked in the order online, pvp, quickMatch, arcade, training; with none set
 * only the sound plays. Start must have found the Menu and StageSelect objects before any pick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class CharacterSelect : MonoBehaviour
{
    public GameObject player2EventSystem;
    public TextMeshProUGUI player1ReadyText;
    public TextMeshProUGUI player2ReadyText;
  
    Menu menu;
    StageSelect stageSelect;
    void Start()
    {
        menu = FindObjectOfType<Menu>();
        stageSelect = FindObjectOfType<StageSelect>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Menu.player1Selected) {
            player1ReadyText.gameObject.SetActive(true);
        } else {
            player1ReadyText.gameObject.SetActive(false);
        }

        if (Menu.player2Selected) {
            player2ReadyText.gameObject.SetActive(true);
        } else {
            player2ReadyText.gameObject.SetActive(false);
        }
    }

    public void SelectCharacter(int characterPosition) {
        menu.audioSource.PlayOneShot(menu.confirmSelectSound);
        if (Menu.isOnline) {
            OnlineCharacterSelect(characterPosition);
        } else if (Menu.pvp) {
            PlayerVSPlayerCharacterSelect(characterPosition);
        } else if (Menu.quickMatch) {
            QuickMatchCharacterSelect(characterPosition);
        } else if (Menu.arcade) {
            ArcadeCharacterSelect(characterPosition);
        } else if (Menu.training) {
            TrainingCharacterSelect(characterPosition);
        }
    }

    void ArcadeCharacterSelect(int characterPosition) {
        Menu.player1Position = characterPosition;
        stageSelect.ArcadeStageSelect();
        // Marks the player's slot with 99 so the random draw below can't give player 2 the same
        // character.
        ArcadeModeManager.characterPositions[characterPosition] = 99;
        SelectRandomCharacter();
    }

    public void SelectRandomCharacter () {
        // Integer Random.Range excludes its top value, so draws fall in 0 to 12.
        int newRandomCharacterPosition = Random.Range(0, 13);

        // A slot already holding 99 makes it draw again by recursion until it hits an unmarked
        // one, which is then marked as well.
        if (ArcadeModeManager.characterPositions[newRandomCharacterPosition] != 99) {
            ArcadeModeManager.characterPositions[newRandomCharacterPosition] = 99;
            Menu.player2Position = newRandomCharacterPosition;
        } else {
            SelectRandomCharacter();
        }
    }

    void OnlineCharacterSelect(int characterPosition) {
        PhotonLobby.onlinePlayerPosition = characterPosition;

        menu.characterSelectPanel.SetActive(false);
        menu.onlinePanel.SetActive(true);
        menu.nameInputPanel.SetActive(true);
        menu.menuMusic.Stop();
        menu.characterSelectMusic.Stop();
        StartCoroutine("PlayOnlineLobbyMusic");
    }


    IEnumerator PlayOnlineLobbyMusic () {
        // Waits 2 seconds and plays the lobby music only if the online panel is still showing.
        yield return new WaitForSeconds(2);

        if (menu.onlinePanel.activeInHierarchy) {
            menu.onlineLobbyMusic.Play();
        }
    }
    public void PlayerVSPlayerCharacterSelect(int characterPosition) {
        // The pick counts only on a frame where the Submit button went down, and stage select
        // opens only once player2Selected is already true.
        if (Input.GetButtonDown("Submit")) {
            Menu.player1Selected = true;
            Menu.player1Position = characterPosition;

            if (Menu.player2Selected) {
                menu.characterSelectPanel.SetActive(false);
                menu.stageSelectPanel.SetActive(true);

                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            }
        }
    }

    void QuickMatchCharacterSelect(int characterPosition) {
        // The first call fills player 1, and every later call fills player 2 and opens stage
        // select, so a third pick overwrites player2Position.
        if (!Menu.player1Selected) {
            Menu.player1Selected = true;
            Menu.player1Position = characterPosition;
        } else {
            Menu.player2Selected = true;
            Menu.player2Position = characterPosition;

            menu.characterSelectPanel.SetActive(false);
            menu.stageSelectPanel.SetActive(true);
        }

    }

    public void RandomCharacterSelect () {
        // Draws 0 to 13 and goes through the same mode dispatch as a clicked slot.
        int characterPosition = Random.Range(0, 14);
        SelectCharacter(characterPosition);
    }

    void TrainingCharacterSelect(int characterPosition) {
        // Only the first pick is taken; while player1Selected stays true, later calls do nothing.
        if (!Menu.player1Selected) {
            Menu.player1Selected = true;
            Menu.player1Position = characterPosition;

            stageSelect.TrainingStageSelect();
        }        
    }
   
}
