/*
 * Casts a ray each frame from the camera's forward direction, up to rayDist, and sets the
 * crosshair text from the tag of whatever the ray hits. Pressing E on a tagged object runs one
 * step of the puzzle chain: knife, picture, lever, red button, then the lift code. Each step
 * checks how far Dialog.step has advanced and calls Dialog.NextNext when it succeeds. State that
 * lasts across frames covers the knife flag, the lift attempts and the portal timer. Trigger
 * contacts move the player to the corridor and start the lift.
 */
using UnityEngine;
using UnityEngine.UI;

public class rayskan : MonoBehaviour{

    public GameObject playerCamera;
    public Text crossText;
    public bool key;
    public float rayDist;

    public GameObject targetPicture;
    public GameObject killedPicture;
    public GameObject controlStick;
    public GameObject gameControl;
    public GameObject fallPicture;
    public GameObject button1;
    public GameObject redButton;
    public GameObject greenButton;
    public GameObject exitDoor;
    public GameObject corridor;
    public GameObject finalRoom;
    public GameObject lift;

    public int tries;
    public string try1;
    public string try2; 
    public string try3;

    public GameObject liftButton1;
    public GameObject liftButton2; 
    public GameObject liftButton3;
    public float portalTimer;
    public bool darkRoom;
    public GameObject layOut;
    public bool transOn;

   
    public AudioClip takeKnife;
    public AudioClip cut;
    public AudioClip on;
    public AudioClip buttonRed;

    // Start is called before the first frame update
    void Start(){
        Cursor.visible = true;
      
    }

    // Update is called once per frame
    void Update(){
        Ray ray = new Ray(playerCamera.transform.position, playerCamera.transform.TransformDirection(Vector3.forward) * rayDist);  
        Debug.DrawRay(playerCamera.transform.position, playerCamera.transform.TransformDirection(Vector3.forward) * rayDist, Color.yellow);
        RaycastHit hit; //куда луч попал? что задел?
        // The return value is not used; on a miss hit stays at its default and has a null
        // collider, which the check below relies on.
        Physics.Raycast (ray, out hit, rayDist);
           

        if( hit.collider != null ){ // если есть объект впереди (луч задел)

       
           // Objects tagged "pic" show their own GameObject name as the prompt.
           if( hit.collider.tag == "pic" ){
               crossText.text = hit.collider.name;
           }
           else if( hit.collider.tag == "pic1" ){
               

               // key becomes true only when the knife tagged "key" is picked up further down.
               if(key == true)
                { crossText.text = "уничтожить";
                    // Swaps targetPicture for killedPicture and shows controlStick. The tag is not
                    // changed, so pressing E again replays the sound and sets the same states.
                    if (Input.GetKeyDown(KeyCode.E)) {
            
                        GetComponent<AudioSource>().PlayOneShot(cut);
                        killedPicture.SetActive(true); 
                        targetPicture.SetActive(false); 
                        controlStick.SetActive(true);   
                    
                    }

                }
                else
                {
                    crossText.text = "Странная картина";
                }
               
           }
           else if( (hit.collider.tag == "key") && (gameControl.GetComponent<Dialog>().step > 16)){
               // The knife can only be picked up once Dialog.step is above 16.
               crossText.text = "взять нож";
            if (Input.GetKeyDown(KeyCode.E)) {
                GetComponent<AudioSource>().PlayOneShot(takeKnife);
                key = true; 
                // Destroying the knife object makes the pickup happen only once.
                Destroy(hit.collider.gameObject);
                Debug.Log("ключ был найден");
            
                }

           }
           else if( hit.collider.tag == "killedPic" ){
               crossText.text = "активировать рычаг";
            if (Input.GetKeyDown(KeyCode.E)) {
                GetComponent<AudioSource>().PlayOneShot(on);
            controlStick.GetComponent<Animator>().SetBool("open", true);
                gameControl.GetComponent<Dialog>().NextNext();
                // Clearing isKinematic hands fallPicture to the physics engine, so it can fall.
                fallPicture.GetComponent<Rigidbody>().isKinematic = false;
                button1.active = true;
                // Retagged like button1, so the lever cannot advance the Dialog twice.
                hit.collider.tag = "активировано";

                }

           }
           else if( (hit.collider.tag == "button1") && (gameControl.GetComponent<Dialog>().step > 19)){
               // The red button responds only once Dialog.step is above 19.
               crossText.text = "зловещая кнопка";
            if (Input.GetKeyDown(KeyCode.E)) {

                GetComponent<AudioSource>().PlayOneShot(buttonRed);

                Debug.Log("Дверь открыта");   
                redButton.active = false;
               greenButton.active = true;
                // Making the door collider a trigger lets the player walk through it and fires
                // OnTriggerEnter with the "exitDoor" tag.
                exitDoor.GetComponent<BoxCollider>().isTrigger = true;
                gameControl.GetComponent<Dialog>().NextNext();
                // No branch matches the new tag, so the button then shows "." and cannot advance
                // the Dialog again.
                hit.collider.tag = "активировано";
            

                }

           }
           else if( (hit.collider.tag == "buttonLift")  && (gameControl.GetComponent<Dialog>().step > 37))
           {
            // Lift buttons show their names, which the combination check below compares.
            crossText.text = hit.collider.name;  

            // Each press stores the button's name and object in the slot numbered by tries and
            // tints it yellow. For example, pressing the buttons named 0, 4 and 2 fills try1, try2
            // and try3 with "0", "4" and "2".
            if (Input.GetKeyDown(KeyCode.E) && (tries < 3))
            {
                    if(tries == 0){
                        try1 = hit.collider.name ;
                        liftButton1 = hit.collider.gameObject;
                        }
                    if(tries == 1){
                        try2 = hit.collider.name ; 
                        liftButton2 = hit.collider.gameObject;
                        }
                    if(tries == 2){
                        try3 = hit.collider.name ;
                        liftButton3 = hit.collider.gameObject;
                        }
                
                    tries ++;
                    hit.collider.GetComponent<Renderer>().material.SetColor ("_Color", Color.yellow);  
                
            }
            
            // The code is checked in the same frame that the third press lands.
            if(tries == 3)
            { 
                Debug.Log(try1 + ", " + try2 + ", " + try3);
                    if((try1 == "0") && (try2 == "4") && (try3 == "2")){
                        Debug.Log("Загадка с лифтом успешна");
                        gameControl.GetComponent<Dialog>().NextNext();
                        // A value of 7 fails both tries < 3 and tries == 3, so after success the
                        // buttons no longer record presses or re-check.
                        tries = 7;
                    }
                    else{
                        Debug.Log("Загадка с лифтом провалена");
                        // On a wrong order the three pressed buttons turn white and tries returns
                        // to 0. The try strings are overwritten on the next attempt.
                        liftButton1.GetComponent<Renderer>().material.SetColor ("_Color", Color.white);
                        liftButton2.GetComponent<Renderer>().material.SetColor ("_Color", Color.white);
                        liftButton3.GetComponent<Renderer>().material.SetColor ("_Color", Color.white); 

                        
                        tries = 0;
                    }
            }


           }
           else
           {
               
            crossText.text = ".";
           }

        }
        else{
             crossText.text = ".";
           
           }

        // After Dialog.step passes 40, the timer runs until the teleport sets darkRoom, which
        // stops this block for good. At 60 frames per second, 7 seconds is about 420 frames.
        if(((gameControl.GetComponent<Dialog>().step > 40) && (darkRoom == false))){
            portalTimer += Time.deltaTime;
            // transOn makes the fade trigger fire once, even though the timer goes past 7 on every
            // later frame.
            if (portalTimer > 7f && transOn == false) {
                layOut.GetComponent<Animator>().SetTrigger("darkIn");
                transOn = true;
            }

            if (portalTimer > 10f) {
                // The controller is turned off while the position is written, in the same way as
                // in OnTriggerEnter, so that the direct move takes effect.
                GetComponent<CharacterController>().enabled = false;
                transform.position = finalRoom.transform.position;
                GetComponent<CharacterController>().enabled = true;
                darkRoom = true;
                gameControl.GetComponent<Dialog>().NextNext();
                
                portalTimer = 0;
            }



        }  
        

    }

    public void OnTriggerEnter(Collider other){
         // The exit door moves the player only once Dialog.step is above 21, even after the red
         // button has made it a trigger.
         if( (other.gameObject.tag == "exitDoor") && (gameControl.GetComponent<Dialog>().step > 21)) {

        GetComponent<CharacterController>().enabled = false;
        transform.position = corridor.transform.position;
        // The player is set facing 90 degrees of yaw at the corridor start.
        transform.rotation =  Quaternion.Euler(0 , 90,0);
        GetComponent<CharacterController>().enabled = true; 
         layOut.GetComponent<Animator>().SetTrigger("darkOut");

        Debug.Log(other);
      }


      //3 уровень
        if( other.gameObject.tag == "lift" ){

            lift.GetComponent<Animator>().SetBool("liftClosed", true);
        
        gameControl.GetComponent<Dialog>().NextNext();
        // Destroying the lift trigger makes it close the lift and advance the Dialog only once.
        Destroy(other.gameObject);
           
        }

    } 
}
