/*
 * Recolors this character when both fighters use the same model. Start, and then every Update
 * frame, look up the objects tagged Player1 and Player2. Once both exist, ShangeColor is called,
 * and playersActivated makes that happen at most once. If both objects share a name, only the
 * Player2-tagged instance tints the first material of each listed SkinnedMeshRenderer with the
 * newColor entry at the same index.
 */
using UnityEngine;

public class ChangePlayerColor : MonoBehaviour
{
    public GameObject[] objectsToChangeColer;
    private Material[] oldMaterialColer;
    public Color[] newColor;
    private GameObject player1;
    private GameObject player2;
    private bool playersActivated;

    // Start is called before the first frame update
    void Start()
    {
        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");

        if (player1 != null && player2 != null)
        {
            if (playersActivated == false)
            {
                playersActivated = true;
                ShangeColor();
            }
        }
    }

        void Update()
    {
        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");

        if (player1 != null && player2 != null)
        {
            if (playersActivated == false)
            {
                playersActivated = true;
                ShangeColor();
            }
        } 
    }

    private void ShangeColor()
    {
        //Mesmo personagem
        if (player1.transform.name == player2.transform.name)
        {
            //Player 2 tem q mudar coer pq o player 1 foi primeiro
            if(transform.tag == "Player2")
            {

                // newColor needs at least as many entries as objectsToChangeColer, because index i
                // pairs them; each listed object needs a SkinnedMeshRenderer.
                oldMaterialColer = new Material[objectsToChangeColer.Length];

                for (int i = 0; i < objectsToChangeColer.Length; ++i)
                {
                    // Renderer.materials returns this renderer's own material instances, so
                    // changing the color affects only this character and not others sharing the
                    // asset.
                    oldMaterialColer[i] = objectsToChangeColer[i].GetComponent<SkinnedMeshRenderer>().materials[0];
                    oldMaterialColer[i].color = newColor[i];
                }
            }
        }
    }
}
