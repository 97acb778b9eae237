/*
 * A falling bomb. Each frame it sets its vertical velocity to Speed until it meets the player or
 * the ground, then plays its explosion and stops. DestroyThis hides it and moves it back to its
 * start point instead of destroying it. After WaitTime it reappears and falls again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enmity14 : MonoBehaviour
{
    private Rigidbody2D rig;
    private Animator ani;
    public float Speed;
    public float WaitTime;
    private float DefSpeed;
    public float DistacePlayer = 0.3f;
    public LayerMask mask_player,mask_ground;
    private bool IsExplosion;
    private HealthManager hm;
    private Vector2 StartPos;
    public bool Complite;
    // Use this for initialization
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
        hm = GameObject.Find("Player").GetComponent<HealthManager>();
        DefSpeed = Speed;
        StartPos = transform.position;
    }

    bool IsPlayer()
    {
        return Physics2D.OverlapCircle(transform.position,DistacePlayer,mask_player);
    }

    bool IsGround()
    {
        return Physics2D.OverlapCircle(transform.position, 0.6f, mask_ground);
    }
    // Update is called once per frame
    void Update()
    {
        // Player contact triggers the explosion even when one is already running, but ground
        // contact triggers it only once.
        if (IsPlayer() || (IsGround() && !IsExplosion))
        {
            // Complite records whether the player was in range. This decides whether HanleDame
            // deals damage, and enmity15 reads it as a successful hit.
            Complite = IsPlayer();
            IsExplosion = true;
            ani.Play("Explosion", -1, float.NegativeInfinity);
            Speed = 0;
        }
        // Only the y velocity is driven, and the current x velocity is kept.
        rig.velocity = new Vector2(rig.velocity.x, Speed);
    }

    public void HanleDame()
    {
        if (hm != null&&Complite)
        {
            hm.MinusHealth(150,transform.localScale.x,new Vector2(),0);
        }
    }

    public void DestroyThis()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        transform.position = StartPos;
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(WaitTime);
        GetComponent<SpriteRenderer>().enabled = true;
        ani.Play("Walk",-1,float.NegativeInfinity);
        // Clearing the flags here lets the next contact trigger a new explosion.
        IsExplosion = Complite = false;
        Speed = DefSpeed;
    }
}
