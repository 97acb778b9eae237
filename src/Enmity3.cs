/*
 * Drives a hopping enemy. Each time it lands, Walk waits 0.7 s and then hops forward; it turns at
 * pos markers unless it is chasing, and it stays put when the player is close or it is dying.
 * Update starts a chase when the enemy rests with the player within 3 units of Right, keeps it
 * facing the player, ends the chase at endpos markers, and sets the Attack animator flag from the
 * 1-unit player check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enmity3 : MonoBehaviour
{
    private Rigidbody2D rig;
    public Transform Right;
    public Transform Bottom;
    public LayerMask mask_ground;
    public LayerMask mask_pos;
    public LayerMask mask_player;
    public LayerMask mask_dead;
    public LayerMask mask_endpos;
    private bool IsWalk;
    private bool Chase;
    private bool CallDead;
    private Animator ani;
    Transform Player;
    public int dame = 10;
    private HealthManager hm;
    private EnmitysHealth eh;
    private AudioSource audio;
    public AudioClip Attack;

    // Start is called before the first frame update
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
        eh = GetComponent<EnmitysHealth>();
        GameObject g = GameObject.Find("Player");
        Player = g.transform;
        hm = g.GetComponent<HealthManager>();
        audio = GetComponent<AudioSource>();
    }

    bool IsGround()
    {
        return Physics2D.OverlapCircle(Bottom.transform.position, 0.1f, mask_ground);
    }

    bool IsPOS()
    {
        return Physics2D.OverlapCircle(Bottom.transform.position, 0.1f, mask_pos);
    }

    bool IsPlayer1()
    {
        return Physics2D.OverlapCircle(Right.transform.position, 3, mask_player);
    }

    bool IsPlayer2()
    {
        return Physics2D.OverlapCircle(Right.transform.position, 1f, mask_player);
    }

    bool IsEndPos()
    {
        return Physics2D.OverlapCircle(Right.transform.position, 1f, mask_endpos);
    }

    bool IsDead()
    {
        return Physics2D.OverlapCircle(Bottom.transform.position, 0.1f, mask_dead);
    }

    // Update is called once per frame
    void Update()
    {
        bool IsGrounds = IsGround();
        bool IsPOSS = IsPlayer2();
        bool IsENDPOSS = IsEndPos();

        // IsWalk stays set until Walk finishes, so only one hop is scheduled per landing.
        if (IsGrounds && !IsWalk)
        {
            IsWalk = true;
            StartCoroutine(Walk());
        }

        // Vertical speed serves both as the animator's Speed and as the resting check: an exact 0
        // means it is not mid-hop.
        float Y = Mathf.Abs(rig.velocity.y);
        ani.SetFloat("Speed", Y);

        if (Y == 0 && IsPlayer1())
        {
            Chase = true;
        }

        if (IsENDPOSS && !IsPlayer1())
        {
            Chase = false;
            // Steps 0.3 back against its facing on every frame the condition holds. With scale 1,
            // x drops by 0.3 per frame.
            transform.position = new Vector2(transform.position.x+(-0.3f* transform.localScale.x), transform.position.y);
        }

        if (Chase)
        {
            if (Player != null)
            {
                float posX = transform.position.x;
                float PlayerX = Player.transform.position.x;
                float pos = posX - PlayerX;
                // Faces right only when the player is more than 0.1 to the right. A near-equal
                // position counts as left.
                if (pos < 0 && Mathf.Abs(posX - PlayerX) > 0.1f)
                {
                    transform.localScale = new Vector2(1, 1);
                }
                else
                {
                    transform.localScale = new Vector2(-1, 1);
                }
            }
            else
            {
                Chase = false;
            }
        }

        if (hm.currentHealth <= 0)
        {
            IsPOSS = false;
        }

        if(IsDead())
        {
            // Removes all remaining health at once when the enemy stands on a dead-mask surface.
            eh.MinusHealth(eh.CurrentHealth, Vector2.zero, true);
        }

        ani.SetBool("Attack", IsPOSS);
    }

    IEnumerator Walk()
    {
        yield return new WaitForSeconds(0.7f);
        
        if (IsPOS() && !Chase)
        {
            transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
        }

        float Speed = 6f;
        float Jump = 6f;

        // Zeroing both components turns the hop into standing still when the player is within 1
        // unit or death has started.
        if (IsPlayer2() || CallDead || IsDead())
        {
            Speed = Jump = 0f;
        }

        rig.velocity = new Vector2(Speed * transform.localScale.x, Jump);
        IsWalk = false;
    }

    public void HandleAttack()
    {
        audio.clip = Attack;
        audio.Play();
        hm.MinusHealth(5, -transform.localScale.x, new Vector2(0.1f, -0.35f), 0);
    }

    public void frogDead()
    {
        if (!CallDead)
        {
            CallDead = true;
            rig.velocity = new Vector2(0, 10);
            // With both colliders off, the upward push of 10 is followed by a fall with no
            // collisions until AutoDestroy removes the object after 2 s.
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<CircleCollider2D>().enabled = false;
            StartCoroutine(eh.AutoDestroy(2f));
        }
    }
}
