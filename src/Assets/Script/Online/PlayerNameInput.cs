/*
 * Runs the name-entry panel. Start restores a saved name from PlayerPrefs into the input field,
 * and Update keeps the continue button enabled only while the field has text. SavePlayerName
 * copies the text into the static playerName, the Photon nickname and PlayerPrefs, then hides the
 * name panel and shows the find-opponent panel.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerNameInput : MonoBehaviour
{
    public  GameObject nameInputPanel;
    public  TMP_InputField nameInputField;
    public  GameObject findOpponentPanel;
    public static string playerName;
    public  Button continueButton;
    const string playerPrefsNameKey = "PlayerName";


   void Start()
   {
        SetInputField();
   }

   void Update()
   {
       SetPlayerName();
   }

   void SetInputField()
   {
        //Asgnifica que não exite o player name
        if (!PlayerPrefs.HasKey(playerPrefsNameKey))
        {
            return;
        }

        nameInputField.text =  PlayerPrefs.GetString(playerPrefsNameKey);
        
        // Refreshes the button at once, so a restored name enables it before the first Update.
        SetPlayerName();
   }

   public void SetPlayerName()
   {
       if (nameInputField.text == "")
       {
          continueButton.interactable = false;
       }
       else
       {
           continueButton.interactable = true;
       }
   }
   public void SavePlayerName()

   {
       playerName = nameInputField.text;
       PhotonNetwork.NickName = playerName;
       nameInputPanel.SetActive(false);
       findOpponentPanel.SetActive(true);
       // PlayerPrefs.Save writes the name to disk, so Start can find it on the next launch.
       PlayerPrefs.SetString(playerPrefsNameKey, playerName);
       PlayerPrefs.Save();

   }

}
