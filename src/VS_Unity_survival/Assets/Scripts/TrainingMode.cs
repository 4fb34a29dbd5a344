/*
 * While Menu.training is set, player 2's health and red health bars are reset to full x-scale. The
 * reset repeats every waitingTime seconds. The fillPlayer2Health flag lets only one refill
 * coroutine run at a time.
 */
using System.Collections;
using UnityEngine;

public class TrainingMode : MonoBehaviour
{
    public GameObject maniquin;

    private GameObject player2Health;
    private GameObject player2RedHealth;

    private bool fillPlayer2Health = true;

    public float waitingTime;

    private void Start()
    {
        player2Health = GameObject.FindGameObjectWithTag("P2Health");
        player2RedHealth = GameObject.FindGameObjectWithTag("P2RedHealth");
    }

    private void Update()
    {
        if (fillPlayer2Health && Menu.training)
        {
            StartCoroutine("FillPlayer2Health");
        }
    }

    IEnumerator FillPlayer2Health()
    {
        // Cleared before the wait, so Update does not start another coroutine on the following
        // frames.
        fillPlayer2Health = false;
        player2Health.transform.localScale = new Vector3(1, player2Health.transform.localScale.y, player2Health.transform.localScale.z);
        player2RedHealth.transform.localScale = new Vector3(1, player2RedHealth.transform.localScale.y, player2RedHealth.transform.localScale.z);

        yield return new WaitForSeconds(waitingTime);
        fillPlayer2Health = true;
    }
}
