/*
 * Controls an enemy that patrols a Ground area and attacks the player there. Each Update rebuilds
 * Speed through a fixed order of checks: a pause-and-turn at Pos markers, a one-time Flash, facing
 * the player, stopping for a three-step melee combo at the Right probe, and a ranged Attack1 when
 * the player is in the area but off the ground. The final Speed goes to the animator and to the
 * horizontal velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enmity13 : MonoBehaviour
{
    private Rigidbody2D rig;
    private Animator ani;

    private float Speed;
    private float DefSpeed;

    public float MinSpeed = 6;//6
    public float MaxSpeed = 7;//7

    public Transform Bottom;
    public Transform Right;
    public Transform Ground;
    public LayerMask Pos;
    public LayerMask mask_player;
    Transform Player;
    bool IsAttack1;
    bool OnAttack;
    bool IsTurn;
    private Controller ctl;
    private HealthManager hm;
    bool useFlash;
    int UseAttack;
    public GameObject Explosion;

    // Start is called before the first frame update
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
        Player = GameObject.Find("Player").transform;
        ctl = Player.GetComponent<Controller>();
        hm = Player.GetComponent<HealthManager>();
        // Random.Range with floats includes both ends, so with the field defaults DefSpeed falls
        // between 6 and 7. Speed starts positive, which means moving right.
        Speed = DefSpeed = Random.Range(MinSpeed, MaxSpeed);
    }

    bool IsPos()
    {
        return Physics2D.OverlapCircle(Bottom.transform.position, 0.1f, Pos);
    }

    bool IsPlayer()
    {
        return Physics2D.OverlapCircle(Right.transform.position, 0.1f, mask_player);
    }

    bool IsPlayerInGround()
    {
        if (Player != null)
        {
            // Tests a 0.5 circle at the player's x but at the Ground object's y. It is true only
            // while the player is near ground height, not while jumping above it.
            return Physics2D.OverlapCircle(new Vector2(Player.position.x, Ground.position.y), 0.5f, mask_player);
        }
        return false;
    }


    bool CalculaterPos()
    {
        if (Player != null)
        {
            float sizeX = Ground.GetComponent<BoxCollider2D>().bounds.size.x;
            float minPosX = Ground.position.x;
            float maxPosX = Player.position.x;
            // The range is half-open from the Ground object's x. Example: Ground at x 10 with a
            // 20-wide collider accepts a player x from 10 up to, but not including, 30.
            if (minPosX <= maxPosX && maxPosX < minPosX + sizeX)
            {
                return true;
            }
        }
        return false;
    }

    // Update is called once per frame
    void Update()
    {
        bool chase = CalculaterPos();
        bool inGround = IsPlayerInGround();

        if (IsPos() && !IsTurn)
        {
            StartCoroutine(WaitSpeed());
        }

        // useFlash is never reset, so the Flash trigger fires at most once per enemy.
        if(chase && !useFlash && inGround)
        {
            Speed = 0;
            ani.SetTrigger("Flash");
            useFlash = true;
            Speed = DefSpeed * transform.localScale.x;
        }

        if (chase)
        {
            float pos = transform.position.x - Player.position.x;
            // The enemy faces left only when it is more than 0.5 to the right of the player. In
            // every other case, including when it is within 0.5, it faces right.
            if (pos > 0 && Mathf.Abs(pos)>0.5f)
            {
                transform.localScale = new Vector2(-1, 1);
                Speed = DefSpeed * -1;
            }
            else
            {
                transform.localScale = new Vector3(+1, 1);
                Speed = DefSpeed;
            }

            if (!inGround && Mathf.Abs(pos) > 0.5f)
            {
                Speed = 0;
            }
        }

        if (IsPlayer())
        {
            Speed = 0;
            if (!OnAttack)
            {
                OnAttack = true;
                // UseAttack cycles 1, 2, 3 and then restarts at 1. OnAttack stays set until
                // EndAttack, so each combo step starts only after the previous one has ended.
                UseAttack++;
                ani.SetInteger("Attacks", UseAttack);
                if (UseAttack == 3)
                {
                    UseAttack = 0;
                }
            }
        }

        // IsAttack1 is cleared only by Wait, which runs 0.5 s after HanleAttack1.
        if (!inGround && chase && !IsAttack1)
        {
            IsAttack1 = true;
            ani.SetTrigger("Attack1");
            Speed = 0;
        }

        ani.SetFloat("Speed", Mathf.Abs(Speed));

        rig.velocity = new Vector2(Speed, rig.velocity.y);
    }

    public void HanleAttack1()
    {
        hm.MinusHealth(50, transform.localScale.x, new Vector2(0, 0), 0, Explosion);
        StartCoroutine(Wait(0.5f));
    }

    public void HanleAttack(int Minus)
    {
        hm.MinusHealth(Minus, transform.localScale.x, new Vector2(0, 0), 0);
    }

    public void EndAttack()
    {
        ani.SetInteger("Attacks", 0);  
        OnAttack = false;
    }

    IEnumerator Wait(float time)
    {
        yield return new WaitForSeconds(time);
        IsAttack1 = false;
    }

    IEnumerator WaitSpeed()
    {
        IsTurn = true;
        Speed = 0;
        // The zero can be replaced during the pause, because the chase branch in Update reassigns
        // Speed every frame.
        yield return new WaitForSeconds(0.7f);
        float PosX = transform.localScale.x * -1;
        transform.localScale = new Vector2(PosX, transform.localScale.y);
        Speed = DefSpeed * PosX;
        IsTurn = false;
    }

    public void UseFlash()
    {
        if (Player != null)
        {
            // Moves the enemy directly onto the player's position.
            transform.position = Player.transform.position;
        }
    }
}
