/*
 * Moves the camera inside its parent by mouse motion while camFly is set, and keeps the local X
 * and Y offsets within plus or minus maxMove. It also offers public hooks that advance the Dialog
 * on the gameControl object, switch on two objects and load the Level1test scene. Dialog turns
 * camFly on at step 42 and off at step 52.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CamControllEffects : MonoBehaviour
{
    public GameObject gamecontrol;
    public GameObject arbuz; 
    public GameObject layOut2;
    public bool camFly = true;
    public float maxMove = 2f;

    public GameObject menu;
    public GameObject player;


    public Vector3 defaultTransform;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        gamecontrol = GameObject.Find("gameControl");
    }

    // Update is called once per frame
    void Update()
    {
        if(camFly)
        {
            // Mouse axes are scaled down by 100, so a mouse delta of 5 moves the camera 0.05 units
            // that frame.
            float moveX = Input.GetAxis("Mouse X") / 100;
            float moveY = Input.GetAxis("Mouse Y") / 100;
            transform.localPosition += new Vector3(moveX, moveY, 0);

            // Each axis is clamped after the move, and Z is never changed. With maxMove 2, an X of
            // 2.03 is set back to 2.
            if (transform.localPosition.x > maxMove)
            {
                transform.localPosition = new Vector3(maxMove, transform.localPosition.y, transform.localPosition.z);
                
            }

            if (transform.localPosition.x < -maxMove)
            {
                transform.localPosition = new Vector3(-maxMove, transform.localPosition.y, transform.localPosition.z);
                
            }

            if (transform.localPosition.y > maxMove)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, maxMove, transform.localPosition.z);
                
            }
            if (transform.localPosition.y < -maxMove)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, -maxMove, transform.localPosition.z);
                
            }



        }


    }


    public void NextEffect()
    {
        gamecontrol.GetComponent<Dialog>().NextNext();
    }

    public void ArbuzSpawn()
    {
        arbuz.active = true;
    }
    public void LayOut2Spawn()
    {
        layOut2.active = true;
    }


    public void ToMain()
    {
        SceneManager.LoadScene("Level1test");
    }
}
