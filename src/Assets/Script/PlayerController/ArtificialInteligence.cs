/*
 * Drives a computer-controlled fighter by setting animator states and calling PlayerController
 * moves each frame. Update runs NextMoviment only for the Player2-tagged object while
 * Menu.artificialInteligence and RoundManager.playersMove are both true. NextMoviment either
 * approaches the enemy (Move), blocks a close attacker (Block or CrouchBlock), or rolls a random
 * action (RandomAttack). The attack flag throttles actions: each successful roll clears it, and
 * the attackFalseTime coroutine restores it after a delay based on Menu.AILevel. The BlockBreak
 * coroutine pulls the AI out of a block held for three seconds by setting blockBreak and throwing
 * a simple attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class ArtificialInteligence : MonoBehaviour
{
    private Animator animator;
    private Animator enemyAnimator;
    private PlayerController playerController;
    private RoundManager roundManager;
    private GameObject enemy;
    /// <summary>
    /// Last measured distance to the enemy. NextMoviment and Move refresh it, and Update and Super
    /// read the cached value.
    /// </summary>
    private float distance;
    /// <summary>
    /// Within this range the AI stops approaching and blocks or attacks instead; Move uses 2 as the
    /// boundary between walking and running.
    /// </summary>
    private float attackDistance = 1.5f;
    /// <summary>
    /// True while a new action may start. RandomAttack clears it, and attackFalseTime sets it
    /// again.
    /// </summary>
    private bool attack = true;
    /// <summary>
    /// Set for half a second by BlockBreak. While it is true, NextMoviment clears the block bools
    /// and RandomAttack does nothing.
    /// </summary>
    private bool blockBreak;
    private int randomMoviment;

    void Start()
    {
        animator = GetComponent<Animator>();
        playerController = GetComponent<PlayerController>();
        roundManager = FindObjectOfType<RoundManager>();

        // The enemy is found by the opposite player tag; an object tagged with neither tag leaves
        // enemy and enemyAnimator null.
        if (transform.tag == "Player1")
        {
            enemyAnimator = GameObject.FindGameObjectWithTag("Player2").GetComponent<Animator>();
            enemy = GameObject.FindGameObjectWithTag("Player2");
        }
        else if (transform.tag == "Player2")
        {
            enemyAnimator = GameObject.FindGameObjectWithTag("Player1").GetComponent<Animator>();
            enemy = GameObject.FindGameObjectWithTag("Player1");
        }
    }

    void Update()
    {
        // Only the Player2-tagged instance is driven. Any other instance only runs the distance
        // check below.
        if (Menu.artificialInteligence == true && transform.tag == "Player2" && RoundManager.playersMove == true)
            NextMoviment();

        // The walk flag is cleared whenever the cached distance drops under 0.6.
        if (distance < 0.6f)
            animator.SetBool("WalkFoward", false);
    }

    public void NextMoviment()
    {

        // StartCoroutine by name starts a new BlockBreak on every frame the AI is in a block
        // state, so several can run at once; each one checks the state again after three seconds.
        if ((playerController.isPlaying("Block") || playerController.isPlaying("CrouchBlock") || playerController.isPlaying("BlockReact") || playerController.isPlaying("BlockReact2")))
            StartCoroutine("BlockBreak");

        if (blockBreak == true)
        {
            animator.SetBool("Block", false);
            animator.SetBool("CrouchBlock", false);
        }


        // Example with attackDistance 1.5: at 3.0 units Move runs if CanMove is true. At 1.0 with
        // the enemy attacking, the AI blocks. At 1.0 otherwise, it rolls RandomAttack.
        distance = Vector3.Distance(gameObject.transform.position, enemy.transform.position);

        if (distance > attackDistance && playerController.CanMove() == true)
        {
            Move();
        }
        else if (playerController.EnemyIsAttacking() == true && distance < attackDistance)
        {
            // The two crouch kick states are answered with CrouchBlock, and any other attack with
            // Block.
            if (enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("CrouchLightKick") || enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("CrouchKick"))
            {
                CrouchBlock();
            }
            else
            {
                Block();
            }
        }
        else
        {
            RandomAttack();
        }
    }

    /// <summary>
    /// Example: at 1.8 units it walks and at 3.0 it runs. A distance of exactly 2, or one at or
    /// below attackDistance, reaches the else branch, which stops both movement flags and rolls an
    /// attack.
    /// </summary>
    private void Move()
    {
        if (playerController.CanMove() == true)
        {

            distance = Vector3.Distance(gameObject.transform.position, enemy.transform.position);

            if (distance > attackDistance && distance < 2)
            {
                animator.Play("WalkFoward");
                animator.SetBool("WalkFoward", true);
                animator.SetBool("Run", false);
            }
            else if (distance > 2)
            {
                animator.Play("Rum");
                animator.SetBool("Run", true);
                animator.SetBool("WalkFoward", false);
            }
            else
            {
                animator.SetBool("WalkFoward", false);
                animator.SetBool("Run", false);
                randomMoviment = Random.Range(0, 5);

                RandomAttack();
            }
        }


    }

    /// <summary>
    /// Random.Range(0, 7) yields 0 to 6. Rolls 0 to 5 each pick an action, clear attack and start
    /// attackFalseTime; for example, 3 calls SimpleMoviment. A roll of 6 starts nothing and leaves
    /// attack set, so a later frame rolls again.
    /// </summary>
    private void RandomAttack()
    {
        if (attack == true && blockBreak == false && playerController.CanMove() == true)
        {
            randomMoviment = Random.Range(0, 7);
            if (randomMoviment == 0)
            {
                PunchCombo();
                attack = false;
                StartCoroutine("attackFalseTime");
            }
            else if (randomMoviment == 1)
            {
                KickCombo();
                attack = false;
                StartCoroutine("attackFalseTime");
            }
            else if (randomMoviment == 2)
            {
                SpecialMoves();
                attack = false;
                StartCoroutine("attackFalseTime");
            }
            else if (randomMoviment == 3)
            {
                SimpleMoviment();
                attack = false;
                StartCoroutine("attackFalseTime");
            }
            else if (randomMoviment == 4)
            {
                HighAttacks();
                attack = false;
                StartCoroutine("attackFalseTime");
            }
            else if (randomMoviment == 5)
            {
                Super();
                attack = false;
                StartCoroutine("attackFalseTime");
            }
        }
    }

    /// <summary>
    /// A standing block is refused while attack is false, while a block reaction or BlockBreak is
    /// playing, or while CanMove is false; in that case both block bools are cleared.
    /// </summary>
    private void Block()
    {
        if (attack == true && playerController.CanMove() == true && !playerController.isPlaying("BlockReact") && !playerController.isPlaying("BlockReact2") && !playerController.isPlaying("BlockBreak"))
        {
            animator.Play("Block");
            animator.SetBool("Block", true);
            animator.SetBool("CrouchBlock", false);
        }
        else
        {
            animator.SetBool("Block", false);
            animator.SetBool("CrouchBlock", false);
        }


        animator.SetBool("CrouchBlock", false);

    }

    /// <summary>
    /// Same as Block but for low attacks; only attack, CanMove and BlockBreak are checked, not the
    /// block reactions.
    /// </summary>
    private void CrouchBlock()
    {
        if (attack == true && playerController.CanMove() == true && !playerController.isPlaying("BlockBreak"))
        {
            animator.Play("CrouchBlock");
            animator.SetBool("CrouchBlock", true);
            animator.SetBool("Block", false);
        }
        else
        {
            animator.SetBool("CrouchBlock", false);
            animator.SetBool("Block", false);
        }

        animator.SetBool("Block", false);
    }

    /// <summary>
    /// Against a crouch-blocking enemy it picks SpecialMove6 or SpecialMove9 with equal odds;
    /// otherwise it falls back to SpecialMoves.
    /// </summary>
    private void HighAttacks()
    {
        if (attack == true && playerController.CanMove() == true)
        {
            if (enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("CrouchBlock"))
            {
                switch (Random.Range(0, 2))
                {
                    case 0:
                        playerController.SpecialMove6();
                        break;
                    case 1:
                        playerController.SpecialMove9();
                        break;
                }
            }
            else if (attack == true && playerController.CanMove() == true)
            {
                SpecialMoves();
            }
        }
    }
    /// <summary>
    /// While Punch1 or Punch2 is playing, no special move starts and the punch chain continues
    /// instead.
    /// </summary>
    private void SpecialMoves()
    {
        if (attack == true && playerController.CanMove() == true && !playerController.isPlaying("Punch1") && !playerController.isPlaying("Punch2"))
        {

            RandonSpecialMove();
        }
        else if (attack == true && playerController.CanMove() == true)
        {
            PunchCombo();
        }
    }

    private void RandonSpecialMove()
    {

        // Range(0, 19) yields 0 to 18. Values 0 to 16 each map to one move (13 is FlyingKick, for
        // example), and 17 or 18 start nothing.
        switch (Random.Range(0, 19))
        {
            case 0:
                KickCombo();
                break;
            case 1:
                playerController.SpecialMove1();
                break;
            case 2:
                playerController.SpecialMove2();
                break;
            case 3:
                playerController.SpecialMove3();
                break;
            case 4:
                playerController.SpecialMove4();
                break;
            case 5:
                playerController.SpecialMove5();
                break;
            case 6:
                playerController.SpecialMove6();
                break;
            case 7:
                playerController.SpecialMove7();
                break;
            case 8:
                playerController.SpecialMove8();
                break;
            case 9:
                playerController.SpecialMove9();
                break;
            case 10:
                playerController.SpecialMove10();
                break;
            case 11:
                playerController.SpecialMove11();
                break;
            case 12:
                playerController.SpecialMove12();
                break;
            case 13:
                playerController.FlyingKick();
                break;
            case 14:
                playerController.FlyingPunch();
                break;
            case 15:
                playerController.FinishUp();
                break;
            case 16:
                playerController.FinishDown();
                break;
        }
    }

    /// <summary>
    /// When the enemy is in an air-hit state it tries a special move instead, or continues the
    /// punch chain if Punch1 or Punch2 is playing.
    /// </summary>
    private void SimpleMoviment()
    {
        //evitar uados de varios ataques em secans no aeo ate o player cair
        if (attack == true && playerController.CanMove() == true && !playerController.EnemyIsPlaying("AirHit") && !playerController.EnemyIsPlaying("AirHit1") && !playerController.EnemyIsPlaying("AirHit2"))
        {
            RandomSinpleMoviment();
        }
        else if (attack == true && playerController.CanMove() == true && !playerController.isPlaying("Punch1") && !playerController.isPlaying("Punch2"))
        {
            SpecialMoves();
        }
        else if (attack == true && playerController.CanMove() == true)
        {
            PunchCombo();
        }
    }

    private void RandomSinpleMoviment()
    {
        // Six equally likely basic attacks, from 0 (LightPunch) to 5 (Throw).
        switch (Random.Range(0, 6))
        {
            case 0:
                playerController.LightPunch();
                break;
            case 1:
                playerController.LightKick();
                break;
            case 2:
                playerController.CrouchKick();
                break;
            case 3:
                playerController.CrouchLightKick();
                break;
            case 4:
                playerController.CrouchPunch();
                break;
            case 5:
                playerController.Throw();
                break;
        }
    }

    /// <summary>
    /// Steps through the Punch1 to Punch4 chain. It starts Punch1 when no punch is playing, and
    /// otherwise requests the punch after the one currently playing. The checks run in order
    /// against the current animation state.
    /// </summary>
    private void PunchCombo()
    {
        if (attack == true && playerController.CanMove() == true)
        {
            if (!playerController.isPlaying("Punch1") && !playerController.isPlaying("Punch1") && !playerController.isPlaying("Punch2") && !playerController.isPlaying("Punch3"))
            {
                if (playerController.CanMove() == true)
                    playerController.Punch1();
            }

            if (playerController.isPlaying("Punch1") && playerController.CanMove() == true)
            {
                playerController.Punch2();
            }
            if (playerController.isPlaying("Punch2") && playerController.CanMove() == true)
            {
                playerController.Punch3();
            }
            if (playerController.isPlaying("Punch3") && playerController.CanMove() == true)
            {
                playerController.Punch4();
            }
        }
    }

    /// <summary>
    /// While a punch is playing, the punch chain continues instead. Otherwise KickFinish is
    /// requested when Finish() is true and Kick2 is not playing, Kick1 when Finish() is false and
    /// Kick1 is not playing, and Kick2 when Kick1 is playing.
    /// </summary>
    private void KickCombo()
    {

        if (attack == true && playerController.CanMove() == true && !playerController.isPlaying("Punch1") && !playerController.isPlaying("Punch2"))
        {

            if (!playerController.isPlaying("Kick2") && playerController.CanMove() == true && playerController.Finish() == true)
            {
                playerController.KickFinish();
            }

            if (!playerController.isPlaying("Kick1") && playerController.CanMove() == true && !playerController.Finish())
            {
                playerController.Kick1();
            }

            if (playerController.isPlaying("Kick1") && playerController.CanMove() == true)
            {
                playerController.Kick2();
            }
        }
        else if (attack == true && playerController.CanMove() == true)
        {
            PunchCombo();
        }
    }

    /// <summary>
    /// A super is considered only when the health bar's x scale is at most 0.25 or the super bar's
    /// x scale is exactly 1. It also needs roundManager.p2Super set, the cached distance within
    /// attackDistance, the enemy not attacking and SuperArt not already playing. Against an enemy
    /// that is blocking or in one of the listed hit states, it punches instead.
    /// </summary>
    private void Super()
    {
        if (attack == true && playerController.CanMove() == true)
        {
            if (playerController.playerHealth.transform.localScale.x <= 0.25f || playerController.superBar.transform.localScale.x == 1)
            {
                if (roundManager.p2Super == true && distance < attackDistance && !playerController.EnemyIsAttacking() && playerController.CanMove() == true
                && !playerController.isPlaying("SuperArt"))
                {
                    if (!playerController.EnemyIsPlaying("Block") && !playerController.EnemyIsPlaying("CrouchBlock") && !playerController.EnemyIsPlaying("WallBounce") && !playerController.EnemyIsPlaying("HeavyHit1") && !playerController.EnemyIsPlaying("HeavyHit2") && !playerController.EnemyIsPlaying("LowHit4") && !playerController.EnemyIsPlaying("LowHit2"))
                        playerController.Super();
                    else
                        PunchCombo();
                    // Returning here keeps the fallback PunchCombo below from adding a second
                    // action in the same call.
                    return;
                }
            }

        }

        // Every case that did not reach the super branch falls back to the punch chain.
        if (attack == true && playerController.CanMove() == true)
        {
            PunchCombo();
        }
    }

    /// <summary>
    /// Waits 0.01 s. If a punch is playing, it restores attack after a zero-length wait so the
    /// chain can continue; otherwise it waits Menu.AILevel seconds first. Example: with AILevel 1,
    /// a kick leaves the AI idle for about 1.01 s.
    /// </summary>
    IEnumerator attackFalseTime()
    {
        yield return new WaitForSeconds(0.01f);
        if (playerController.isPlaying("Punch1") || playerController.isPlaying("Punch2") || playerController.isPlaying("Punch3"))
        {
            yield return new WaitForSeconds(0);
            attack = true;
        }
        else
        {
            yield return new WaitForSeconds(Menu.AILevel);
            attack = true;
        }
    }

    /// <summary>
    /// After three seconds, if a block state is still playing, it sets blockBreak, throws a
    /// SimpleMoviment attack and clears the flag half a second later.
    /// </summary>
    IEnumerator BlockBreak()
    {
        yield return new WaitForSeconds(3);
        if (playerController.isPlaying("Block") || playerController.isPlaying("CrouchBlock") || playerController.isPlaying("BlockReact") || playerController.isPlaying("BlockReact2"))
        {
            blockBreak = true;
            SimpleMoviment();
            yield return new WaitForSeconds(0.5f);
            blockBreak = false;
        }
    }

}
