/*
 * Runs the computer opponent. Each frame it re-arms jumping at ground level, jumps on the Up arrow
 * and damps its sideways speed. While the ball is below ballControl.centerPos and isComp is set,
 * it slides toward a point just right of the ball and jumps once to kick. isKick and isFailed gate
 * the kick and the chase until the ball is more than 3 units away.
 */
using UnityEngine;

public class PlayerTwoSlime : MonoBehaviour
{

    public static PlayerTwoSlime S;


    // Movement
    public float forceSpeed; // The force of speed for the launching the rigidbody
    public float topSpeed; // To avoid the speed from increasing out of control, this strorage is used for returning to the previous speed

    // Direction and Speed

    public Vector2 Speed;       //The speed for running
    public Vector2 JumpForce;  //The speed for Jumping
    public bool isGrounded; //To see if the player is touching another collider. If true then it is released


   //Kick Mechanic
   public GameObject ball;
    Ball ballControl;

    private Rigidbody2D rb2D;

    bool isKick;
    bool isFailed;
    private void Awake()
    {
        S = this;
        rb2D = GetComponent<Rigidbody2D>();
        // The ball object must carry a Ball component, because ballControl supplies centerPos and
        // isComp for the chase test.
        ballControl = ball.GetComponent<Ball>();
    }
    // Update is called once per frame
    void Update()
    {
       
      
        //To prevent multiple jump
        if(transform.position.y <= -1.8f) // If player is at ground level change isGrounded to true
        {
            isGrounded = true;
        }

        //Jump Fnciton
        if (isGrounded == true && Input.GetKeyDown(KeyCode.UpArrow))
        {
            rb2D.AddForce(new Vector2(0, forceSpeed), ForceMode2D.Impulse);
            isGrounded = false;
        }
     

        //To avoid weird velocity gliches
            if (rb2D.velocity.x > 0|| rb2D.velocity.x < 0)
            {
                // The step of 5 per frame takes an x speed of 12 down to 7, then 2, then 0.
                rb2D.velocity = Vector2.MoveTowards(rb2D.velocity, new Vector2(0,rb2D.velocity.y), 5);
            }

        
            float distanceOf = Vector2.Distance(ball.transform.position, transform.position);
           if(ball.transform.position.y < ballControl.centerPos.transform.position.y && ballControl.isComp == true && isFailed == false)
            {
                // The offset is re-rolled every frame, so the target point jitters between 0.5 and
                // 1.5 units right of the ball.
                var randomTargetPos = Random.Range(0.5f, 1.5f);
                //Set Target for player
            gameObject.transform.position = Vector2.MoveTowards(transform.position, new Vector2(ball.transform.position.x + randomTargetPos, transform.position.y), 1);
            
           
            
            
                // Uses the distance measured before this frame's move, and isKick allows only one
                // jump per approach.
                if (distanceOf < 2.3f && isKick == false) // kick mechanic
                {
                    isKick = true;
                    rb2D.AddForce(new Vector2(0, forceSpeed), ForceMode2D.Impulse);
                    isGrounded = false;

                }
            }

            // Beyond 3 units both flags reset, so a new approach can chase and kick again.
            if(distanceOf > 3)
            {
                
                    isKick = false;
                     isFailed = false;
            }

            if(distanceOf < 1.8f)
            {
                // Closer than 1.8 stops the chase from the next frame on. For example, a distance
                // of 1.7 sets it, and chasing resumes only after the distance exceeds 3.
                isFailed = true;
            }
          

        
        
    }


}
