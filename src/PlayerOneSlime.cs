/*
 * Drives the human player. Joystick and keyboard input push a Rigidbody2D sideways each frame, and
 * W or jumpHit launch it upward when grounded. Three child cat objects are switched so that only
 * the idle, run or jump one shows. moveLeft, moveRight, stopMove and jumpHit only change flags and
 * visuals, while Update applies the input forces. The instance registers itself in S on Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerOneSlime : MonoBehaviour
{
    public static PlayerOneSlime S;


    public GameObject idleCat;
    public GameObject jumpCat;
    public GameObject runCat;




    // Movement
    public float forceSpeed; // The force of speed for the launching the rigidbody
    public float topSpeed; // To avoid the speed from increasing out of control, this strorage is used for returning to the previous speed

    // Direction and Speed

    public Vector2 Speed;      //The speed for running
    public Vector2 JumpForce;  //The speed for Jumping
    public bool isGrounded; //To see if the player is touching another collider. If true then it is released

    bool isLeft; //To see if the player is going left
    bool isRight; //To see if the player is going Right

    float h; // To see if the players horizontal is being applied

    private Rigidbody2D rb2D;
    private void Awake()
    {
        idleCat.SetActive(true);
        runCat.SetActive(false);
        jumpCat.SetActive(false);
        // S points at the most recently awakened instance, so a second copy in the scene would
        // replace it.
        S = this;
        rb2D = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Left Movement calls that sets isLeft to true and starts running with the left variable for animation
    /// </summary>

    public void moveLeft()
    {
        isLeft = true;
        idleCat.SetActive(false);
        runCat.SetActive(true);
        jumpCat.SetActive(false);
    }

    /// <summary>
    /// Right Movement calls that sets isRight to true and starts running for animation
    /// </summary>
    
      public void moveRight()
    {
        isRight = true;
        idleCat.SetActive(false);
        runCat.SetActive(true);
        jumpCat.SetActive(false);
    }

    public void stopMove()
    {
        //stops all horizontal movement and reset the vairables
        isLeft = false;
        isRight = false;
        h = 0;

        idleCat.SetActive(true);
        runCat.SetActive(false);
        jumpCat.SetActive(false);
    }

    public void jumpHit()
    {
        if (isGrounded == true)
        {
           print("Jumping");

            //Jump has been hit then it returns false to prevent jump
            isGrounded = false;
            // Impulse applies forceSpeed as an instant change of momentum, so the jump height
            // depends on the body's mass.
            rb2D.AddForce(new Vector2(0, forceSpeed), ForceMode2D.Impulse);


            idleCat.SetActive(false);
            runCat.SetActive(false);
            jumpCat.SetActive(true);

        }


    }

   



    // Update is called once per frame

    void Update()
    {

        // The joystick's x scales a 900 unit force. For example, an x of 0.5 pushes right with
        // 450, and a negative x pushes left.
        rb2D.AddForce((Vector2.right * 900) * VirtualJoystick.v.InputDirection.x); // Horizontal movement
       
        // Ground is taken as y at or below -1.8 rather than a collision, so a jump is re-armed as
        // soon as the body falls back to that height.
        if(transform.position.y <= -1.8f) // If player is at ground level change isGrounded to true
        {
            isGrounded = true;
        }

        //Jump Fnciton
        if (isGrounded == true && Input.GetKeyDown(KeyCode.W))
        {
            rb2D.AddForce(new Vector2(0, forceSpeed), ForceMode2D.Impulse);
            isGrounded = false;
        }

    
        //This below helps check if the player is moving left or right or not moving and has the play_two control the speed
        
        float horizontal = Input.GetAxis("Horizontal"); //For keyboard only

        // The keyboard axis adds to the joystick force with a weaker factor of 500 per full axis.
        rb2D.AddForce((Vector2.right * 500) * horizontal); // Horizontal movement

         if (rb2D.velocity.x > 0|| rb2D.velocity.x < 0)
            {
                // MoveTowards with a step of 100 pulls x velocity to zero and keeps y. Any
                // horizontal speed of 100 or less is cleared here; for example, an x of 12 becomes
                // 0.
                rb2D.velocity = Vector2.MoveTowards(rb2D.velocity, new Vector2(0,rb2D.velocity.y), 100);
            }


    }



}
