using UnityEngine;

/// <summary>
/// First-person controller; everything in Update except the final-scene look is skipped while
/// playerBlock is true.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class Player : MonoBehaviour
{
  public float walkingSpeed = 7.5f;
  public float runningSpeed = 11.5f;
  public float jumpSpeed = 8.0f;
  public float gravity = 20.0f;
  public Camera playerCamera;
  public float lookSpeed = 2.0f;
  public float lookXLimit = 80.0f;
  CharacterController characterController;
  Vector3 moveDirection = Vector3.zero;
  float rotationX = 0;
  float rotationY = 0;

   [HideInInspector]
  public bool canMove = true;
  public GameObject corridor;
  public bool playerBlock;
  public GameObject flashLight;
  public bool finalScene;
public GameObject devil;
  void Start()
    {
        characterController = GetComponent<CharacterController>();
    }
    void Update()
    {
      if(playerBlock == false){

        // We are grounded, so recalculate move direction based on axes
        Vector3 forward = transform.TransformDirection(Vector3.forward);
        Vector3 right = transform.TransformDirection(Vector3.right);
        bool isRunning = Input.GetKey(KeyCode.LeftShift);
        // Running only scales speed; with both axes at 1 the diagonal speed is 7.5 * sqrt(2),
        // about 10.6.
        float curSpeedX = canMove ? (isRunning ? runningSpeed : walkingSpeed) * Input.GetAxis("Vertical") : 0;
        float curSpeedY = canMove ? (isRunning ? runningSpeed : walkingSpeed) * Input.GetAxis("Horizontal") : 0;
        // The vertical speed is kept across frames so gravity accumulates while airborne.
        float movementDirectionY = moveDirection.y;
        moveDirection = (forward * curSpeedX) + (right * curSpeedY);

        if (Input.GetButton("Jump") && canMove && characterController.isGrounded)
        {
            moveDirection.y = jumpSpeed;
        }
        else
        {
            // Without this the fall speed would reset to zero each frame.
            moveDirection.y = movementDirectionY;
        }

        // Apply gravity. Gravity is multiplied by deltaTime twice (once here, and once below
        // when the moveDirection is multiplied by deltaTime). This is because gravity should be applied
        // as an acceleration (ms^-2)
        if (!characterController.isGrounded)
        {
            moveDirection.y -= gravity * Time.deltaTime;
        }

        // Move the controller; PlayerNormal disables it and leaves the look running.
        if (characterController.enabled)
        {
            characterController.Move(moveDirection * Time.deltaTime);
        }

        // Player and Camera rotation
        if (canMove)
        {
            rotationX += -Input.GetAxis("Mouse Y") * lookSpeed;
            // Pitch is kept within plus or minus 80 degrees so the camera never flips over.
            rotationX = Mathf.Clamp(rotationX, -lookXLimit, lookXLimit);
            playerCamera.transform.localRotation = Quaternion.Euler(rotationX, 0, 0);
            // Yaw turns the whole body, pitch only the camera, so movement stays horizontal.
            transform.rotation *= Quaternion.Euler(0, Input.GetAxis("Mouse X") * lookSpeed, 0);
        }
        if(Input.GetKeyDown(KeyCode.R)){
         flashLight.active = !flashLight.active;
        
        }
             
      }

      //"пейзаж в окне для финала"

      if(finalScene){
        
          // Reuses rotationX as yaw here, so it keeps whatever pitch value was left from free
          // movement. At lookSpeed 2 the look is ten times slower, 0.2 per unit of mouse input.
          rotationX += Input.GetAxis("Mouse X") * lookSpeed/10;
            rotationX = Mathf.Clamp(rotationX, -5, 60);
            rotationY += Input.GetAxis("Mouse Y") * lookSpeed/10;
            rotationY = Mathf.Clamp(rotationY, -15, 15);
            // Mouse Y is negated so moving the mouse up tilts the view up, within 15 degrees.
            playerCamera.transform.localRotation = Quaternion.Euler(-rotationY, rotationX, 0);
          
        }

    }

    /// <summary>
    /// Disables the controller and makes the Rigidbody kinematic, while clearing playerBlock so
    /// Update keeps reading input; the disabled controller is not moved.
    /// </summary>
    public void PlayerNormal(){
        characterController.enabled = false;

        transform.rotation =  Quaternion.Euler(0 , 0,0);
        playerCamera.transform.rotation =  Quaternion.Euler(0 , 0,0);

        GetComponent<Rigidbody>().isKinematic = true;          
        
        playerBlock = false;
        

    }

    public void OnTriggerEnter(Collider other){
    } 

   
}
