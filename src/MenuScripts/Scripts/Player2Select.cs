/*
 * Moves player 2's cursor over the character select grid in player-versus-player play and records
 * the pick in Menu's static fields. It reads the second controller's axes and moves one cell per
 * press. Input is ignored unless pvp is on, the character panel is showing and player 2 has not
 * yet picked. Once both players have picked, the character panel gives way to the stage select
 * panel.
 */
using UnityEngine;

public class Player2Select : MonoBehaviour
{
    // the character select grid: 2 rows of 7, characters 0 to 13
    public GameObject[] characterButtons;
    const int columns = 7;
    const int rows = 2;

    public int currentRow;
    public int currentCol;

    Menu menu;
    bool axisReleased;

    void Start() {
        menu = FindObjectOfType<Menu>();
    }

    void Update() {
        if (!Menu.pvp || !menu.characterSelectPanel.activeInHierarchy || Menu.player2Selected) {
            return;
        }

        float horizontal = Input.GetAxisRaw("Horizontal2");
        float vertical = Input.GetAxisRaw("Vertical2");

        // one cell a press
        if (horizontal == 0 && vertical == 0) {
            axisReleased = true;
        } else if (axisReleased) {
            axisReleased = false;
            // Clamped, so pushing past an edge leaves the cursor where it is; up (positive
            // vertical) moves toward row 0.
            currentCol = Mathf.Clamp(currentCol + (int)horizontal, 0, columns - 1);
            currentRow = Mathf.Clamp(currentRow - (int)vertical, 0, rows - 1);
            Player2SelecterStartPosition();
        }

        if (Input.GetButtonDown("Joy2-button 0")) {
            menu.audioSource.PlayOneShot(menu.confirmSelectSound);
            Menu.player2Selected = true;
            // Row-major index: row 1, column 3 gives 10, the same order as characterButtons.
            Menu.player2Position = currentRow * columns + currentCol;

            if (Menu.player1Selected) {
                menu.characterSelectPanel.SetActive(false);
                menu.stageSelectPanel.SetActive(true);

                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            }
        }
    }

    // puts player 2's cursor on the current cell
    public void Player2SelecterStartPosition() {
        transform.position = characterButtons[currentRow * columns + currentCol].transform.position;
    }
}
