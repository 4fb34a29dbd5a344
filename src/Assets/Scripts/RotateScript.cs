using UnityEngine;

public class RotateScript : MonoBehaviour
{
    public float rotateSpeed;
    // Update is called once per frame
    void Update()
    {
        // Negated so a positive rotateSpeed spins the other way about z; deltaTime makes the speed
        // degrees per second.
        transform.Rotate(0,0, -rotateSpeed * Time.deltaTime);
    }
}
