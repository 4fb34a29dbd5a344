using UnityEngine;

public class HelicopterController : MonoBehaviour {
    public float helicopterSpeed;
    public float heliceSpeed;
    public GameObject helice;
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        transform.Translate(0, 0, helicopterSpeed * Time.deltaTime);
        helice.transform.Rotate(0, heliceSpeed * Time.deltaTime,0);
    }

     void OnTriggerEnter(Collider other) {
        if (other.transform.tag == "Helicopter") {
            transform.rotation = new Quaternion(transform.rotation.x, transform.rotation.y * -1, transform.rotation.z,transform.rotation.w);
        }
    }
}
