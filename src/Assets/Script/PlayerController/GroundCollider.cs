/*
 * Plays a knockdown effect when the player's ground trigger touches an object tagged Ground while
 * the player's animator is in a hit state. Start reads the needed components from the referenced
 * player object. A qualifying contact plays the down sound, spawns the down particle at the
 * player, and vibrates the controller. A flag reset by a one-second coroutine keeps repeat
 * contacts in that window from replaying the effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GroundCollider : MonoBehaviour
{
    private Animator animator;
    private PlayerSoundManager playerSoundManager;
    private PlayerParticleManager playerParticleManager;
    public GameObject player;
    private PlayerController playerController;
    /// <summary>
    /// True while the effect may play; cleared on use and set back by ActivePlayDownSound.
    /// </summary>
    private bool playDownSoun = true;
    void Start()
    {
        animator = player.GetComponent<Animator>();
        playerSoundManager = player.GetComponent<PlayerSoundManager>();
        playerParticleManager = player.GetComponent<PlayerParticleManager>();
        playerController = player.GetComponent<PlayerController>();
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Ground")
        {
            // Only layer 0's current state counts, so touching ground from any state not listed,
            // such as a normal jump, gives no effect.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("HeavyHit2") ||
                 animator.GetCurrentAnimatorStateInfo(0).IsName("HeavyHit1") ||
                 animator.GetCurrentAnimatorStateInfo(0).IsName("AirHit1") ||
                 animator.GetCurrentAnimatorStateInfo(0).IsName("AirHit2") ||
                 animator.GetCurrentAnimatorStateInfo(0).IsName("AirHit") ||
                 animator.GetCurrentAnimatorStateInfo(0).IsName("ComboBreakHit") ||
                 animator.GetCurrentAnimatorStateInfo(0).IsName("SuperConfirmHit") ||
                 animator.GetCurrentAnimatorStateInfo(0).IsName("LowHit4")
             ) 
            {
                if (playDownSoun == true)
                {
                    // Cleared before anything else so further contacts within the next second skip
                    // this block.
                    playDownSoun = false;
                    // Started by name, so this string must match the coroutine method below.
                    StartCoroutine("ActivePlayDownSound");
                    playerSoundManager.PlaySoundOneShot(playerSoundManager.downSound);
                    playerParticleManager.InstatieteParticle(playerParticleManager.downParticle, player.transform.position, player.transform.rotation);
                    playerController.CallVibrateMyController();
                }
               
            }
        }
    }

    IEnumerator ActivePlayDownSound()
    {
        // WaitForSeconds uses scaled time, so a lower Time.timeScale makes the cooldown last
        // longer.
        yield return new WaitForSeconds(1);
        playDownSoun = true;
    }
}
