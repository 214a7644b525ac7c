/*
 * Plays the ball's collision sounds, keeps it rolling down the lane and puts it back at its start
 * position on a reset. Start records the spawn position, and Update returns the ball there while
 * Game.res_game or Game.res_whole_game is set. During a reset it also clears the per-shot sound
 * latches and counters and bumps Game.resetedCamAndBall. A collision with the "room" object ends
 * the shot: it closes the block panel, sets Game.ballPushed and moves the ball away to x 999.
 * Applause is requested through the static flag and played by the next Update.
 */
using UnityEngine;

[System.Serializable]
public class Ball : MonoBehaviour
{
    /// <summary>
    /// ballSound plays on hitting a push_ball object, borderSound on alley borders, bowlSound1 to
    /// bowlSound3 on the first pin hit depending on speed.
    /// </summary>
    public AudioClip ballSound;
    public AudioClip borderSound;
    public AudioClip bowlSound1;
    public AudioClip bowlSound2;
    public AudioClip bowlSound3;
    public AudioClip applaus;
    
    /// <summary>
    /// Latches so the push sound and the pin sound each play at most once per shot; only a reset
    /// clears them.
    /// </summary>
    public bool isMainSoundPlay = false;
    public bool isOtherSoundPlay = false;
    /// <summary>
    /// Border hits that still make a sound this shot; the reset block sets it back to 4.
    /// </summary>
    private int numPlays = 4;
    
    /// <summary>
    /// Static so playApplaus can be called without a Ball reference; Update consumes it and clears
    /// it, so each request plays the clip once.
    /// </summary>
    static public bool isApplaus = false;
    
    /// <summary>
    /// Guards the "room" collision handling so it runs once per shot.
    /// </summary>
    public bool endOne = false;
    public bool collizOnce = true;
    
    static public bool endPush = false;
    
    public virtual void Update()
    {
        // While Player.pushed is set, z speed is held at -2 or faster: a z of -1 becomes -2, while
        // -5 is left alone.
        if (rigidbody.velocity.z > -2 && Player.pushed == true)
        {
            Vector3 velocity = rigidbody.velocity;
            velocity.z = -2;
            rigidbody.velocity = velocity;
        }
        
        // Runs on every frame either flag is set, so Game.resetedCamAndBall grows once per such
        // frame.
        if (Game.res_game || Game.res_whole_game)
        {
            rigidbody.velocity = new Vector3 (0, 0, 0);
            rigidbody.angularVelocity = new Vector3 (0, 0, 0);
            isMainSoundPlay = false;
            isOtherSoundPlay = false;
            // Each axis is written back separately; the net effect restores the Start position.
            Vector3 position = transform.position;
            position.x = my_x;
            transform.position = position;
            position = transform.position;
            position.y = my_y;
            transform.position = position;
            position = transform.position;
            position.z = my_z;
            transform.position = position;
            Game.resetedCamAndBall++;
            endOne = false;
            collizOnce = true;
            endPush = false;
            numPlays = 4;
        }
        
        if (isApplaus == true)
        {
            audio.PlayOneShot(applaus);
            isApplaus = false;
        }
    }
    
    static public void playApplaus()
    {
        isApplaus = true;
    }
    
    private float my_x;
    private float my_y;
    private float my_z;
    
    public virtual void Start()
    {
        // Snapshot used as the reset target in Update.
        my_x = transform.position.x;
        my_y = transform.position.y;
        my_z = transform.position.z;
    }
    
    public virtual void OnCollisionEnter(Collision collision) 
    {
        if (collision.gameObject.tag == "push_ball" && !isMainSoundPlay)
        {
            isMainSoundPlay = true;
            audio.PlayOneShot(ballSound);
        }
        
        if (collision.gameObject.tag == "bawl" && !isOtherSoundPlay)
        {
            // The z speed picks the clip: -8 plays bowlSound3, -6 bowlSound2, -3 bowlSound1; at -1
            // or slower nothing plays, but the latch is still set.
            if (rigidbody.velocity.z < -7.5f) 
            {
                audio.PlayOneShot(bowlSound3);
            }
            else if (rigidbody.velocity.z < -5.5f) 
            {
                audio.PlayOneShot(bowlSound2);
            }
            else if (rigidbody.velocity.z < -1) 
            {
                audio.PlayOneShot(bowlSound1);
            }
            isOtherSoundPlay = true;        
        }
        
        if (collision.gameObject.tag == "alley.border")
        {
            if (numPlays > 0)
            {
                audio.PlayOneShot(borderSound);
                numPlays--;
            }
        }
        
        // endOne stays set until a reset, so repeated contacts with the room do not close the
        // panel again.
        if (collision.gameObject.tag == "room")
        {
            if (endOne == false)
            {
                BlockPanel.closeBlock();
                Game.ballPushed = true;
                endOne = true;
                Vector3 position = transform.position;
                position.x = 999;
                transform.position = position;
            }
        }
    }
}
