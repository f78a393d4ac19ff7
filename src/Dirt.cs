/*
 * A dirt patch that fades each time an object tagged clear enters its trigger. Once gone, it adds
 * to the player's mopWork and advances MainEngine if the count was already 3 or more.
 */
using UnityEngine;

public class Dirt : MonoBehaviour
{

    public GameObject player;
    public float Transparency = 1f;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        player = GameObject.Find("Player");
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "clear")
        {
            Debug.Log("Пол моют");
            // Starting from 1, hits give 0.6, 0.2 and then -0.2, so the third hit removes the
            // patch.
            Transparency -= 0.4f;
            GetComponent<Renderer>().material.color = new Color(1f, 0f, 0f, Transparency);
            
            if(Transparency < 0)
            {
                int mopWorkBefore = player.GetComponent<MainEngine>().mopWork;
                player.GetComponent<MainEngine>().mopWork += 1;
                if (mopWorkBefore>=3)
                {
                    player.GetComponent<MainEngine>().NextNext();
                }
                
                Destroy(gameObject);
            }
        }
    }
}
