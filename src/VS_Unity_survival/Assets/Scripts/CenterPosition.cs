/*
 * Each frame, once objects tagged Player1 and Player2 both exist, this object is placed at the
 * players' midpoint raised by 0.95 and turned to face whichever player is nearer the camera
 * controller's left point. Players are looked up by tag in Start and in every Update. The first
 * time both are found, SetConfigurations caches their transforms and the left point, and
 * playersActivated keeps that setup from running again.
 */
using UnityEngine;

public class CenterPosition : MonoBehaviour
{
    private Transform player1Transform;
    private Transform player2Transform;
    private float x;
    private float y;
    private float z;
    public Transform cameraPosition;
    private Transform leftPoint;
    private float player1Distance;
    private float player2Distance;

    private GameObject player1;
    private GameObject player2;

    private bool playersActivated;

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

        if (playersActivated && player1 != null && player2 != null)
        {
            // Midpoint per axis, e.g. players at x 2 and x 6 give x 4, and y 0 and y 0 give y
            // 0.95.
            x = (player1Transform.position.x + player2Transform.position.x) / 2;
            y = ((player1Transform.position.y + player2Transform.position.y) / 2) + 0.95f;
            z = (player1Transform.position.z + player2Transform.position.z) / 2;

            transform.position = new Vector3(x, y, z);

            player1Distance = Vector3.Distance(leftPoint.position, player1Transform.position);
            player2Distance = Vector3.Distance(leftPoint.position, player2Transform.position);

            // Equal distances fall to the else branch, so a tie faces player 2.
            if (player1Distance < player2Distance)
            {
                transform.LookAt(player1Transform.position);
            }
            else
            {
                transform.LookAt(player2Transform.position);
            }
        }
    }

    private void SetConfigurations()
    {
        player1Transform = GameObject.FindGameObjectWithTag("Player1").transform;
        player2Transform = GameObject.FindGameObjectWithTag("Player2").transform;
        // Needs an object tagged MainCamera that carries a CameraController.
        leftPoint = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().leftPoint.transform;
    }
}
