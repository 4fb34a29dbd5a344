using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallBounce : MonoBehaviour
{

    //whether the bounce may play
    bool playBounceSound = true;
    Animator animator;
    PlayerSoundManager playerSoundManager;
    PlayerParticleManager playerParticleManager;
    PhotonView photonView;

    private void Awake()
    {
        photonView = transform.parent.GetComponent<PhotonView>();
    }

    private void Start()
    {
        animator = transform.parent.GetComponent<Animator>();
        playerSoundManager = transform.parent.GetComponent<PlayerSoundManager>();
        playerParticleManager = transform.parent.GetComponent<PlayerParticleManager>();
    }
    private void OnTriggerEnter(Collider other)
    {
        Bounce(other);
    }

    //check whether the players collider with the wall
    private void OnTriggerStay(Collider other)
    {
        Bounce(other);
    }

    //if the player hit the wall, play the bounce sound and animations
    private void Bounce(Collider collider)
    {
        if (collider.gameObject.tag == "Obstacle")
        //if the collider has the tag Obstacle
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("WallBounce"))
            {
                //if the players is hitted, then it can get wall bounced
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("HeavyHit2") ||
                    animator.GetCurrentAnimatorStateInfo(0).IsName("HeavyHit1") ||
                    animator.GetCurrentAnimatorStateInfo(0).IsName("AirHit1") ||
                    animator.GetCurrentAnimatorStateInfo(0).IsName("AirHit2") ||
                    animator.GetCurrentAnimatorStateInfo(0).IsName("ComboBreakHit") ||
                    animator.GetCurrentAnimatorStateInfo(0).IsName("SuperConfirmHit"))
                {
                    if (playBounceSound)
                        //if the bounceSound is not playing
                    {
                        StartCoroutine("ActivePlayBounceSound");
                        animator.Play("WallBounce");
                        //play the bounce sound
                        playerSoundManager.PlaySoundOneShot(playerSoundManager.bounceSound);
                        playerParticleManager.InstatieteParticle(playerParticleManager.wallBounceParticle, new Vector3(transform.parent.position.x, transform.parent.position.y + 1, transform.parent.position.z), transform.parent.rotation);
                    }

                }
            }

        }
    }

    //coroutine to block the bounce for half a second
    IEnumerator ActivePlayBounceSound()
    {
        playBounceSound = false;
        yield return new WaitForSeconds(0.5f);
        playBounceSound = true;
    }
}
