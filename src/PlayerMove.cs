/*
 * Moves the player forward by rigidbody velocity and handles two interrupting states. Hurt comes
 * from hitting a Car or Obstacle: it frees all rigidbody constraints for two seconds, then returns
 * the player to the recorded hit point, with x set to zero, and to the default rotation. Afraid
 * comes from SetAfraid: it slides the player toward x = -5 for 1.25 seconds and ends through the
 * same SetHurt(false) reset. Forward motion is skipped while either state is active.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    private Rigidbody myRB;
    private RigidbodyConstraints myRBCon;
    private Animator myAnim;

    private Quaternion QdefaultRot;

    public float fSpd;//Linear speed
    private Vector3 hitPos;
    
    public bool Hurt { get => hurt; }
    [SerializeField]  private bool hurt = false;

    public bool afraid = false;

    private Vector3 afraidDestination;
    private float fAfraidT;
    private float fAfraidTimer = 0;
    private float fAfraidTimerEnd = 1.25f;
    
    private float hurtTimer = 0;
    private float hurtTimerEnd = 2;

    private float fVerticalSpd;
    

    void Start()
    {
        myRB = gameObject.GetComponent<Rigidbody>();
        myRBCon = myRB.constraints;
        myAnim = gameObject.GetComponent<Animator>();
        QdefaultRot = transform.rotation;
    }

    void FixedUpdate() //Uses RB velocity instead of translate for collision purposes
    {
        if (hurt)
        {
            if (hurtTimer < hurtTimerEnd) hurtTimer += Time.deltaTime;
            else SetHurt(false);
            return;
        }

        if (afraid)
        {
            if (fAfraidTimer< fAfraidTimerEnd)
            {
                myRB.position = Vector3.Lerp(hitPos, afraidDestination, fAfraidT);
                // fAfraidT grows twice as fast as the timer, so the slide arrives after 0.5 s and
                // then holds, because Lerp clamps, for the remaining 0.75 s.
                fAfraidT += Time.deltaTime * 2;
                fAfraidTimer += Time.deltaTime;
            }
            else SetAfraid(false);
            
            return;
        }
        
        // Vertical velocity is saved and restored so that gravity still acts while the horizontal
        // speed is overwritten. With fSpd 200, as PlayerSlow sets it, and a 0.02 s step, the
        // forward speed is 4.
        fVerticalSpd = myRB.velocity.y;
        myRB.velocity = transform.forward * fSpd * Time.deltaTime;
        myRB.velocity = new Vector3(myRB.velocity.x, fVerticalSpd, myRB.velocity.z);
    }

    void OnCollisionEnter(Collision collide)
    {
        if (collide.transform.tag == "Car" || collide.transform.tag == "Obstacle")
        {
            SetHurt(true);
            
        }
    }

    public void SetHurt(bool b)
    {
        if (b)
        {
            // The return point is recorded only when neither state is active, so a second hit
            // keeps the first position.
            if (!afraid && !hurt)
            {
                hitPos = transform.position; 
                hitPos.x = 0;
            }

            myRB.constraints = RigidbodyConstraints.None;
        }
        else
        {
            // Clearing afraid here is also how SetAfraid(false) ends the flee.
            afraid = false;
            transform.position = hitPos;
            transform.rotation = QdefaultRot;
            myRB.constraints = myRBCon;
            myRB.angularVelocity = Vector3.zero;
        }

        hurt = b;
        
        myAnim.SetBool("Hurt", b);
        // Each call resets the timer, so a repeat hit restarts the full two seconds.
        hurtTimer = 0;
    }

    public void SetAfraid(bool b)
    {
        if (b)
        {
            if (!afraid && !hurt)
            {
                afraid = true;
                afraidDestination = new Vector3(-5, transform.position.y, transform.position.z);
                hitPos = transform.position;
                hitPos.x = 0;
            }
        } 
        else
        {
            SetHurt(false);
            fAfraidT = 0;
            fAfraidTimer = 0;
        }
        
    }
    
    
}
