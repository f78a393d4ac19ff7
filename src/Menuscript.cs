/*
 * Runs the main menu and the hand-off into play. Start blocks Player input and hides the
 * crosshair, StartGame hides the menu and starts the camera and fade animations, and Authors and
 * ToMain swap the menu buttons and title with the characters panel. PlayerActivator opens the
 * dialog panel and advances MainEngine. PlayerActivatorGame clears the block, moves the player to
 * startPos, turns its controller and physics back on and advances MainEngine.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menuscript : MonoBehaviour{
    public GameObject menuPanel;
    public GameObject dialogPanel;
    public GameObject charactersPanel;
    public GameObject player;
    public GameObject cross;
    public GameObject startPos;
    public GameObject playerCam;
    public Vector3 defaultTransform;
    public GameObject layOut;
    public GameObject buttonPlay;
    public GameObject  buttonLeave;
    public GameObject buttonRest;
    public GameObject labelGame;

    void Start()
    {
        player = GameObject.Find("Player");
        // While playerBlock is true, Player.Update skips movement, look and the flashlight key;
        // PlayerActivatorGame clears it again.
        player.GetComponent<Player>().playerBlock = true;
        cross.active = false;
        // Mapping the object's own position into its own local space gives the origin, so this
        // logs about (0,0,0).
        defaultTransform = transform.InverseTransformPoint(transform.position);
        Debug.Log(defaultTransform);
    }

    public void StartGame()
    {
        menuPanel.active = false;
        // The cursor is hidden here, but rayskan.Start makes it visible again.
        Cursor.visible = false;
        playerCam.GetComponent<Animator>().SetBool("start", true);
        layOut.GetComponent<Animator>().SetTrigger("darkToLight");
    }
    public void Authors()
    {
        buttonPlay.active = false;
        buttonLeave.active = false;
        buttonRest.active = false;
        labelGame.active = false;
        charactersPanel.active = true;
    }
    public void ToMain()
    {
        buttonPlay.active = true;
        buttonLeave.active = true;
        buttonRest.active = true;
        labelGame.active = true;
        charactersPanel.active = false;
    }
    public void ExitGame(){
        Application.Quit();
    }

    public void PlayerActivator(){

        dialogPanel.active = true;
        player.GetComponent<MainEngine>().NextStep();
        
    }

    public void PlayerActivatorGame(){
        player.GetComponent<Player>().playerBlock = false;
        cross.active = true;    
        // The player is placed before the CharacterController is enabled on the next line.
        player.transform.position = startPos.transform.position;
        player.GetComponent<CharacterController>().enabled = true; 
        player.GetComponent<Rigidbody>().isKinematic = false;
        player.GetComponent<MainEngine>().NextStep();
        // Puts the camera 0.96 units above the player's origin, after the start animation has
        // moved it.
        playerCam.transform.localPosition = new Vector3(0, 0.96f, 0);
        
    }
}
