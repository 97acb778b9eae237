/*
 * Runs a melee enemy that patrols between pos markers and fights the player while the player is
 * over its ground area. Each Update picks a mode: a paused turn at markers, following the player,
 * punching at the Right probe, or letting the userAttack3 coroutine run its timed chase,
 * stand-and-strike and optional dash. Update, that coroutine and the HandleAttack methods share
 * the flags useSpeed, jobAttack3 and checkCl. Speed becomes the horizontal velocity at the end of
 * every Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enmity4 : MonoBehaviour
{
    private Rigidbody2D rig;
    private Animator ani;
    public Transform Right;
    public Transform Bottom;
    public LayerMask mask_pos;
    public LayerMask mask_player;
    public LayerMask mask_endpos;
    public GameObject Effect_1;
    private HealthManager hm;
    public Transform ground;
    public Transform player;
    private Controller ctl;
    private EnmitysHealth eh;
    bool DelayDirection;
    bool cIE;
    bool chase;
    bool checkCl;
    Coroutine crt;
    public bool jobAttack3;
    private AudioSource audio;
    public AudioClip[] Punchs;

    public float Speed = 7;
    public float DefSpeed = 7;
    public float RDSpeed = 7;
    public float MinSpeed = 5;//5
    public float MaxSpeed = 7;//7
    public bool useSpeed = true;

    // Start is called before the first frame update
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
        GameObject g = GameObject.Find("Player");
        player = g.transform;
        hm = g.GetComponent<HealthManager>();
        ctl = g.GetComponent<Controller>();
        eh = GetComponent<EnmitysHealth>();
        audio = GetComponent<AudioSource>();
        rdSpeed();
    }

    void rdSpeed()
    {
        // Float Random.Range includes both ends. RDSpeed keeps this value so that DefSpeed can be
        // restored after the dash sets it to 25.
        DefSpeed = RDSpeed = Random.Range(MinSpeed, MaxSpeed);
    }

    bool IsPos()
    {
        return Physics2D.OverlapCircle(Bottom.transform.position, 0.1f, mask_pos);
    }

    bool IsPlayer()
    {
        return Physics2D.OverlapCircle(Right.transform.position, 0.1f, mask_player);
    }

    bool IsEnd()
    {
        return Physics2D.OverlapCircle(Bottom.transform.position, 0.1f, mask_endpos);
    }

    // Update is called once per frame
    void Update()
    {
        chase = CalculaterPos();
        bool Player = IsPlayer();


        // crt is set only after the first chase run, so an end reached before then has nothing to
        // stop.
        if (IsEnd() && chase)
        {
            // Reaching an end marker cancels any chase sequence for this frame and resets the
            // speed and animation state.
            DefSpeed = RDSpeed;
            jobAttack3 = false;
            ani.SetInteger("Attacks", 0);
            chase = false;
            if (crt != null)
            {
                StopCoroutine(crt);
            }
        }

        if (chase)
        {
            float posX = transform.position.x;
            float PlayerX = player.transform.position.x;
            float pos = posX - PlayerX;

            // Facing changes only while ctl.IsJumpWalk is true and the player is more than 0.1
            // away; otherwise the enemy keeps its direction.
            if (pos < 0 && Mathf.Abs(posX - PlayerX) > 0.1f && ctl.IsJumpWalk)
            {
                transform.localScale = new Vector2(1, 1);
            }
            else  if(Mathf.Abs(posX - PlayerX) > 0.1f && ctl.IsJumpWalk)
            {
                transform.localScale = new Vector2(-1, 1);
            }

            if (ctl.IsJumpWalk)
            {
                Speed = DefSpeed * transform.localScale.x;
            }
            else
            {
                Speed = 0;
            }
        }
        else
        {
            jobAttack3 = false;
        }

        if (IsPos() && !chase)
        {
            // On the first frame on a marker, the enemy flips and restarts. On a later frame still
            // on the marker, with cIE set, it stops and plays Attacks 1 until turnDirection clears
            // DelayDirection one second later.
            if (!DelayDirection)
            {
                DelayDirection = cIE = true;
                transform.localScale = new Vector2(transform.localScale.x*-1, 1);
                Speed = DefSpeed * transform.localScale.x;
            }
            else if(cIE)
            {
                StartCoroutine(turnDirection());
                cIE = false;
                Speed = 0;
                ani.SetInteger("Attacks", 1);
            }
        }

        if (hm.currentHealth <= 0)
        {
            // A player with no health left is not punched.
            Player = false;
        }

        // jobAttack3 keeps both this branch and the chase branch from interrupting the dash. A
        // punch here also restarts the chase sequence, by stopping crt and clearing checkCl.
        if (Player && useSpeed && !jobAttack3)
        {
            if (crt != null)
            {
                StopCoroutine(crt);
            }
            checkCl = false;
            Speed = 0;
            if (!eh.hit)
            {
                ani.SetInteger("Attacks", 2);
            }
        }
        else if (chase && useSpeed && !jobAttack3)
        {
            // checkCl is true while userAttack3 is in its first wait, which keeps a second
            // sequence from starting.
            if (!checkCl)
            {
                crt = StartCoroutine(userAttack3());
            }
            ani.SetInteger("Attacks", 0);
        }

        if (!useSpeed)
        {
            Speed = 0;
        }

        rig.velocity = new Vector2(Speed, rig.velocity.y);

        // During the dash, the animator's Speed is left unchanged.
        if (!jobAttack3)
        {
            ani.SetFloat("Speed", Mathf.Abs(Speed));
        }
    }

    IEnumerator userAttack3()
    {
        checkCl = true;
        // Timeline: 1.5 s of chasing, then 1 s standing with useSpeed false and Attacks 1. A
        // hitPlayer hit during that second sets jobAttack3 and leads to a 0.6 s dash at DefSpeed
        // 25; otherwise the normal speed is restored.
        yield return new WaitForSeconds(1.5f);
        checkCl = false;
        useSpeed = false;
        ani.SetInteger("Attacks", 1);
        yield return new WaitForSeconds(1f);
        useSpeed = true;
        if (jobAttack3 && chase)
        {
            ani.SetInteger("Attacks", 3);
            // The dash speed reaches Speed through the chase branch in Update, which multiplies
            // DefSpeed by the facing only while ctl.IsJumpWalk is true.
            DefSpeed = 25;
            yield return new WaitForSeconds(0.6f);
            DefSpeed = RDSpeed;
            jobAttack3 = false;
        }
        else
        {
            DefSpeed = RDSpeed;
            jobAttack3 = false;
            ani.SetInteger("Attacks", 0);
            Speed = RDSpeed * transform.localScale.x;
        }
        
    }


    public void HandleAttack3()
    {
        // Requires the player at the Right probe. A hit ends the dash early and restores the
        // normal speed.
        if (IsPlayer())
        {
            // Punchs needs at least one clip. The int Random.Range excludes its upper bound, so
            // the index is always within the array.
            audio.clip = Punchs[Random.Range(0,Punchs.Length)];
            if (!audio.isPlaying)
            {
                audio.Play();
            }
            DefSpeed = RDSpeed;
            jobAttack3 = false;
            ani.SetInteger("Attacks", 0);
            hm.MinusHealth(40, transform.localScale.x, new Vector2(0, 0), 15);
        }
    }

    public void HandleAttack1()
    {
        float x = transform.localScale.x;
        // Spawns the effect 0.8 ahead of Right in the facing direction and 0.25 up. With x = -1 it
        // appears at Right.x - 0.8, mirrored, and its child 2 moves at -50.
        var g = Instantiate(Effect_1, new Vector2(Right.position.x + 0.8f*x, Right.position.y+0.25f), Right.rotation) as GameObject;
        g.transform.localScale *= x;
        GameObject g2 = g.transform.GetChild(2).gameObject;
        g2.GetComponent<Rigidbody2D>().velocity = new Vector2(x * 50,0);
        // Damage comes from the 17-unit ray in hitPlayer, not from the spawned effect.
        hitPlayer(17, 30, new Vector2(0, 0.1f));
    }
    public void HandleAttack2()
    {
        audio.clip = Punchs[Random.Range(0, Punchs.Length)];
        // Unlike HandleAttack3, this restarts the clip even if one is already playing.
        audio.Play();
        hitPlayer(1.5f, 5, new Vector2(0, 0.1f));
    }

    private void hitPlayer(float Distance, int MinusHP, Vector2 v2)
    {
        RaycastHit2D[] hits;
        // Casts from the enemy's centre along its facing. Every Player-tagged collider on the ray
        // takes MinusHP.
        hits = Physics2D.RaycastAll(transform.position, Vector2.right * transform.localScale.x, Distance);
        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider.tag.Equals("Player"))
            {
                hm.MinusHealth(MinusHP, 1 * transform.localScale.x, v2, 5);
                // useSpeed is false only during the standing second of userAttack3, so a hit
                // landed then triggers the dash.
                if (!useSpeed)
                {
                    jobAttack3 = true;
                }
            }
        }
    }

    bool CalculaterPos()
    {
        if (player != null)
        {
            // Uses the collider's local size, so scaling the ground transform does not widen the
            // range. The range is half-open, starting at ground.position.x.
            float sizeX = ground.GetComponent<BoxCollider2D>().size.x;
            float minPosX = ground.position.x;
            float maxPosX = player.position.x;
            if (minPosX <= maxPosX && maxPosX < minPosX + sizeX)
            {
                return true;
            }
        }
        return false;
    }

    IEnumerator turnDirection()
    {

        yield return new WaitForSeconds(1f);
        ani.SetInteger("Attacks", 0);
        DelayDirection = false;
    }
}
