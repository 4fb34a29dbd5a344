/*
 * Drives a trailing red health bar for the opponent. While updateRedHealth is set, Update moves
 * the enemy red bar's x-scale toward the enemy health bar's x-scale. This object's tag, Player1 or
 * Player2, decides which bars count as its own and which as the enemy's. That lookup happens once,
 * when both players are first found. CallEnableHealthUpdate starts a coroutine that can stop the
 * trailing, waits three seconds and then turns it back on.
 */
using System.Collections;
using UnityEngine;

public class HealthUpdate : MonoBehaviour
{
    private GameObject playerRedHealth;
    private GameObject enemyRedHealth;
    private GameObject enemyHealth;

    private bool controlHealthUpdate = true;
    private bool updateRedHealth;
    private bool isTakingDamage;

    private bool playersActivated;

    private GameObject player1;
    private GameObject player2;

    private void Start()
    {
        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");

        if (player1 != null && player2 != null && !playersActivated)
        {
            playersActivated = true;

            SetConfigurations();
        }
    }

    private void Update()
    {
        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");

        if (player1 != null && player2 != null && !playersActivated)
        {
            playersActivated = true;

            SetConfigurations();
        }

        if (updateRedHealth && playersActivated && player1 != null && player2 != null)
        {
            UpdateRedHealth();
        }
    }

    private void SetConfigurations()
    {
        // With any other tag none of the bar fields are assigned.
        if (transform.tag == "Player1")
        {
            playerRedHealth = GameObject.FindGameObjectWithTag("P1RedHealth");
            enemyRedHealth = GameObject.FindGameObjectWithTag("P2RedHealth");
            enemyHealth = GameObject.FindGameObjectWithTag("P2Health");
        }

        else if (transform.tag == "Player2")
        {
            playerRedHealth = GameObject.FindGameObjectWithTag("P2RedHealth");
            enemyRedHealth = GameObject.FindGameObjectWithTag("P1RedHealth");
            enemyHealth = GameObject.FindGameObjectWithTag("P1Health");
        }
    }

    public void UpdateRedHealth()
    {
        // The lerp factor is 2 × deltaTime, so at 60 fps it is about 0.033. A red bar at 1.0
        // chasing 0.5 moves to about 0.983 that frame and closes the gap gradually.
        enemyRedHealth.transform.localScale = new Vector3(Mathf.Lerp(enemyRedHealth.transform.localScale.x, enemyHealth.transform.localScale.x, 2 * Time.deltaTime), enemyRedHealth.transform.localScale.y, enemyRedHealth.transform.localScale.z);
    }

    IEnumerator EnableUpdateRedHealth()
    {
        // Waits one frame before the guard is checked.
        yield return null;
        // controlHealthUpdate is cleared while the body runs, so a call made during the
        // three-second wait does nothing.
        if (controlHealthUpdate)
        {
            controlHealthUpdate = false;

            // During the one second after a previous resume, isTakingDamage is true, so trailing
            // is not stopped and the red bar keeps catching up through the new wait.
            if (!isTakingDamage)
            {
                updateRedHealth = false;
            }

            yield return new WaitForSeconds(3f);

            updateRedHealth = true;

            controlHealthUpdate = true;
            isTakingDamage = true;

            yield return new WaitForSeconds(1f);

            isTakingDamage = false;
        }
    }

    public void CallEnableHealthUpdate()
    {
        // Started by name, so the string must match the coroutine's method name.
        StartCoroutine("EnableUpdateRedHealth");
    }
}
