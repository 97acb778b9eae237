/*
 * A ground enemy that patrols, chases and shoots. Each frame Update probes with small circles.
 * Around Bottom it looks for turn markers (mask_pos) and end markers (mask_endpos), and around
 * Right it looks for the player. From these it sets the chase, delayPos and delayDirection flags
 * and a signed Speed, then writes Speed into the rigidbody's x velocity. DelayDirection clears the
 * flags after a 0.7 second pause. Shooter fires a bullet and applies hitscan damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enmity7 : MonoBehaviour
{
    private Rigidbody2D rig;
    private Animator ani;

    public Transform Right;
    public Transform Bottom;
    public float Speed = 5;
    public float DefSpeed = 5;
    public LayerMask mask_pos, mask_player, mask_endpos;
    private bool delayDirection;
    private bool chase;
    private Transform Player;
    private bool delayPos;
    public GameObject bullet;
    private AudioSource audio;
    public AudioClip shooting;
    private HealthManager hm;
    // Use this for initialization
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
        Player = GameObject.Find("Player").transform;
        audio = GetComponent<AudioSource>();
        hm = Player.gameObject.GetComponent<HealthManager>();
        // Overwrites any inspector values with a random float from 5 to 7, and uses it for both
        // the current and the default speed.
        Speed = DefSpeed = Random.Range(5, 7f);
    }
    bool isPos()
    {
        // The turn-marker probe is separate from the end-marker probe below, which stops a chase.
        return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_pos);
    }

    bool isEndPos()
    {
       return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_endpos);
    }

    bool IsPlayer()
    {
        // The player counts as in range within 3 units of the Right point.
        return Physics2D.OverlapCircle(Right.position, 3, mask_player);
    }
    // Update is called once per frame
    void Update()
    {
       bool IsPos = isEndPos();
        bool isplayer = IsPlayer();
        // When the player has no health left, the enemy does not stop to shoot.
        if (hm.currentHealth <= 0)
        {
            isplayer = false;
        }
        // A chase starts only when the enemy is off an end marker and no end-marker turn is
        // pending.
        if (IsPlayer()&&!IsPos&&!delayPos)
        {           
            chase = true;  
        }
        else if (IsPos && !delayPos)
        {
            chase = false;
            delayPos = true;
            // Facing and Speed are flipped together so direction and sprite stay matched, once per
            // marker while delayPos is set. The y scale is forced to 1.
            transform.localScale = new Vector2(transform.localScale.x * -1, 1);
            Speed = Speed * -1;
        }
        // Stopping here lets the chase branch below decide whether to move or attack.
        if (isplayer)
        {
            Speed = 0;
        }

        // On a turn marker while patrolling, the enemy pauses for 0.7 seconds and then turns. If
        // an end-marker turn is pending, it only waits and clears the flags.
        if (isPos()&&!delayDirection&&!chase)
        {
            if (!delayPos)
            {
                StartCoroutine(DelayDirection(true));
                delayDirection = true;
                Speed = 0;
            }
            else
            {
                // delayDirection is not set on this path, so this branch can run again on later
                // frames while the enemy stands on the marker.
                StartCoroutine(DelayDirection(false));
            }
        }
        else if (chase)
        {
            // Example: the player is at x=2 and the enemy at x=5, so pos is -3. The enemy faces
            // left, and if the player is out of shooting range it moves left at DefSpeed.
            float pos = Player.position.x - transform.position.x;
            if (pos < 0 && Mathf.Abs(pos) > 0.3f)
            {
                transform.localScale = new Vector2(-1, 1);
            }
            else if (Mathf.Abs(pos) > 0.3f)
            {
                transform.localScale = new Vector2(1, 1);
            }
            // Within 0.3 units the enemy keeps moving instead of attacking, and does not change
            // its facing.
            if (!isplayer || Mathf.Abs(pos) < 0.3f)
            {
                
                Speed = DefSpeed * transform.localScale.x;
                ani.SetBool("Attack", false);
            }
            else
            {
                Speed = 0;
                ani.SetBool("Attack", true);
            }
        }
        rig.velocity = new Vector2(Speed, rig.velocity.y);
        ani.SetFloat("Speed", Mathf.Abs(Speed));
    }

    public void Shooter()
    {
        GameObject clone = Instantiate(bullet, Right.transform.position, transform.rotation) as GameObject;
        // The bullet flies at 50 units per second in the facing direction and copies the shooter's
        // scale, so it faces the same way.
        clone.GetComponent<Rigidbody2D>().velocity = new Vector2(50 * transform.localScale.x, 0);
        clone.transform.localScale = transform.localScale;
        audio.clip = shooting;
        if (!audio.isPlaying)
        {
            audio.Play();
        }
        // Damage comes from this 5-unit ray, not from the bullet. Each Player-tagged collider it
        // crosses takes 5.
        RaycastHit2D[] raycasthid = Physics2D.RaycastAll(Right.transform.position, Vector2.right * transform.localScale.x, 5);
        foreach(RaycastHit2D r in raycasthid)
        {
            if (r.collider.tag.Equals("Player"))
            {             
                float x = transform.localScale.x;
                hm.MinusHealth(5, x,new Vector2(0.2f,0),0);
            }
        }
    }
    /// <summary>
    /// check is true after a turn marker: if the enemy is still not chasing, it flips and resumes
    /// at DefSpeed. check is false after an end marker and only clears the pending flags.
    /// </summary>
    IEnumerator DelayDirection(bool check)
    {
        yield return new WaitForSeconds(0.7f);
        if (check)
        {
            if (!chase)
            {
                transform.localScale = new Vector2(transform.localScale.x * -1, 1);
                Speed = DefSpeed * transform.localScale.x;
            }
            delayDirection = false;
        }
        else
        {
            delayDirection = delayPos = false;
        }      
    }



}
