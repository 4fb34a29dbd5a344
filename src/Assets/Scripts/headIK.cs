/*
 * Turns this character's head toward the opposing player through Animator look-at IK. Update looks
 * up the Player1 and Player2 objects every frame. The first time both exist, SetConfigurations
 * runs once and uses this object's own tag to pick the opponent and the two health-bar objects.
 * OnAnimatorIK aims the head only while layer 0 is in Idle and both health bars still have a
 * positive x scale.
 */
using UnityEngine;

public class headIK : MonoBehaviour {
    Animator animator;
    Transform target;
    /// <summary>
    /// Added to the opponent's y position before looking at it: with the default, an opponent at y
    /// 0 is looked at y 1.5.
    /// </summary>
    public float yPosition = 1.5f;
    public bool ikActive = true;
    /// <summary>
    /// Set true once both players are found, so SetConfigurations runs a single time even though
    /// Update keeps polling.
    /// </summary>
    private bool playersActivated;
    GameObject player1, player2;
    GameObject playerHealth;
    GameObject enemyHealth;
    // Start is called before the first frame update
    void Start() {
        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");

        if (player1 != null && player2 != null && !playersActivated) {
            playersActivated = true;
            SetConfigurations();
        }

    }

    // Update is called once per frame
    void Update() {
        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");

        if (player1 != null && player2 != null && !playersActivated) {
            playersActivated = true;
            SetConfigurations();
        }
    }

    void OnAnimatorIK() {
        if (animator && playersActivated && player1 != null && player2 != null) {
            if (ikActive && animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") && playerHealth.transform.localScale.x > 0f && enemyHealth.transform.localScale.x > 0f) {
                if (target != null) {
                    animator.SetLookAtWeight(1);
                    animator.SetLookAtPosition(new Vector3(target.transform.position.x, target.transform.position.y + yPosition,target.transform.position.z));
                }
            } else {
                // Outside Idle, or once either health bar is scaled to zero, the look-at weight
                // drops to 0; a null target in the Idle case leaves the last weight as it was.
                animator.SetLookAtWeight(0);
            }
        }
        
        
    }

    void SetConfigurations() {
        animator = GetComponent<Animator>();
        if (this.gameObject.tag == "Player1") {
            target = GameObject.FindGameObjectWithTag("Player2").transform;
            playerHealth = GameObject.FindGameObjectWithTag("P1Health");
            enemyHealth = GameObject.FindGameObjectWithTag("P2Health");
        } else if (this.gameObject.tag == "Player2") {
            target = GameObject.FindGameObjectWithTag("Player1").transform;
            playerHealth = GameObject.FindGameObjectWithTag("P2Health");
            enemyHealth = GameObject.FindGameObjectWithTag("P1Health");
        }
    }

}
