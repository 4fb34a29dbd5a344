using UnityEngine;

public class PlayerParticleManager : MonoBehaviour
{
    //PlayerParticleManager manages all the particles

    public GameObject hitParticle1; //light hit particle
    public GameObject hitParticle2; //medium hit particle
    public GameObject hitParticle3; //heavy hit particle
    public GameObject blockParticle; //block particle
    public GameObject wallBounceParticle;//wallbounce particle
    public GameObject downParticle;//player fall and hit ground particle

    //this function is to instantiate the particle
    public void InstatieteParticle(GameObject particle, Vector3 position, Quaternion rotation)
    {
        //if there is a particle assigned
        if(particle != null)
        {
            var particleInstance = Instantiate(particle, position, rotation);

            //Destory the particle after 3 seconds
            Destroy(particleInstance, 3f);
        }
    }

}
