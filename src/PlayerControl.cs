/*
 * Moves a physics-driven player each fixed step: axis input becomes a normalized velocity and a
 * smoothed facing, a looping movement sound starts at a random offset and pitch or stops, and walk
 * or idle animations play once per change of state. Steal holds those animations off for 1.5
 * seconds through the stealing flag and stealOver. Pressing E sends FollowerDeath to one
 * Innocent-tagged collider in range; Enemy collisions and Oxygen triggers are passed on to
 * OxygenManagement.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    private Animator anim;
    private Rigidbody rb;
    /// <summary>
    /// Upper bound for the random start time, so playback begins somewhere inside the clip.
    /// </summary>
    private float playerSoundLen = 16f; // length in seconds of sound file

    public float moveSpeed;
    public float stealRadius;
    AudioSource playerSound;
    public AudioClip pickup;

    bool walking = false;
    bool idling = false;
    bool stealing = false;
    float stealOver = 0f;

    private void Start(){
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>(); // player's rigidbody
        playerSound = GetComponent<AudioSource>();
    }

    private void FixedUpdate(){
        float moveVertical = Input.GetAxisRaw("Vertical");
        float moveHorizontal = Input.GetAxisRaw("Horizontal");

        Vector3 movementVector = new Vector3();
        movementVector += Vector3.forward * moveVertical;
        movementVector += Vector3.right * moveHorizontal;
        // Normalizing keeps diagonal input as fast as straight input; with moveSpeed 10, input
        // (1,1) gives a speed of 9 after the 0.9 factor instead of about 12.7.
        movementVector = movementVector.normalized;

        rb.velocity = movementVector * moveSpeed;
        rb.velocity = rb.velocity * 0.9f; //set it to be slightly slippery

        if(movementVector != Vector3.zero)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so at 0.02 s each step turns
            // 30% of the remaining angle toward the movement direction.
            transform.rotation = Quaternion.Slerp(
                transform.rotation,
                Quaternion.LookRotation(movementVector),
                Time.deltaTime * 15f);
        }

        //movement sound
        if (movementVector != Vector3.zero && !playerSound.isPlaying) {
            playerSound.time = Random.Range(0f, playerSoundLen);
            playerSound.pitch = Random.Range(0.8f, 1.2f);
            playerSound.Play();
        } else if (movementVector == Vector3.zero && playerSound.isPlaying) {
            playerSound.Stop();
        }

        /** ANIMATIONS **/
        // input triggered anims go first or they get interrupted
        if (movementVector != Vector3.zero && !walking && !stealing) {
            anim.Play("walk"); 
            walking = true;
            idling = false;
        }
        else if (movementVector == Vector3.zero && !idling && !stealing)
        {
            anim.Play("idle"); 
            idling = true;
            walking = false;
        }

        // reset animations after steal
        if(Time.time > stealOver){
            stealing = false;
        }

        // default press ESC to exit
        if(Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void Steal()
    {
        anim.Play("steal");
        stealing = true;
        stealOver = Time.time + 1.5f;
    }
    public void FinishedStealing()
    {
        stealing = false;
    }

    void Update()
    {
        // Key presses are read in Update because GetKeyDown is true only for the single frame of
        // the press.
        if (Input.GetKeyDown(KeyCode.E))
        {
            StealOxygenPack();
        }
    }

    void StealOxygenPack()
    {
        Collider[] cols = Physics.OverlapSphere(transform.position, stealRadius);
        for (int i = 0; i < cols.Length; i++)
        {
            if (cols[i].gameObject.tag == "Innocent")
            {
                cols[i].SendMessage("FollowerDeath");
                // Stopping at the first match limits each press to one victim.
                break;
            }
        }
    }

    // death on enemy collide
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            GetComponent<OxygenManagement>().Death();
        }
    }

    // pickup oxygen tanks
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Oxygen")
        {
            // PlayOneShot layers the pickup clip without stopping the movement sound on the same
            // source.
            playerSound.PlayOneShot(pickup);
            Destroy(other.gameObject);
            GetComponent<OxygenManagement>().PickUp();
        }
    }

}
