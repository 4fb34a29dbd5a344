/*
 * Each frame, this component turns meshEffect on only when this player's health bar x scale lies
 * in (0, 0.25] and the RoundManager's super flag for that player's side is set. The Player1 or
 * Player2 tag picks which flag applies. The camera transforms, timings and mesh array are
 * Inspector data.
 */
using UnityEngine;

public class PlayerCharacteristics : MonoBehaviour
{
    public string characterName;

    public Transform cameraSuperAttackPosition;
    public Transform cameraSuperPosition;
    public Transform cameraIntroPosition1, cameraIntroPosition2, cameraVictoryPosition1, cameraVictoryPosition2;
    public float introTime1;
    public float victoryTime;

    public GameObject[] playerMeshObjects;
    public GameObject meshEffect;
    public int characterImagePosition;

    private Animator playerAnimator;
    private PlayerController playerController;
    private RoundManager roundManager;

    // Start is called before the first frame update
    void Start()
    {
        playerAnimator = GetComponent<Animator>();
        playerController = GetComponent<PlayerController>();
        roundManager = FindObjectOfType<RoundManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // Objects tagged neither Player1 nor Player2, or with no meshEffect, are left untouched.
        if(transform.tag == "Player1" && meshEffect != null)
        {
            // For example, a scale of 0.2 with p1Super true turns the effect on, while a scale of
            // 0 (empty bar) or 0.3 turns it off.
            if(playerController.playerHealth.transform.localScale.x <= 0.25f && playerController.playerHealth.transform.localScale.x > 0 && roundManager.p1Super)
            {
                meshEffect.SetActive(true);
            }
            else
            {
                meshEffect.SetActive(false);
            }
        }
        else if(transform.tag == "Player2" && meshEffect != null)
        {
            if(playerController.playerHealth.transform.localScale.x <= 0.25f && playerController.playerHealth.transform.localScale.x > 0 && roundManager.p2Super)
            {
                meshEffect.SetActive(true);
            }
            else
            {
                meshEffect.SetActive(false);
            }
        }
    }
}
