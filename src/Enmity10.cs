/*
 * Runs a scripted encounter. Once the ground mask overlaps a wide circle around child 0 (pervent),
 * the object walks right together with dragon at speed 10 until it reaches a point computed from
 * the main camera, and then it destroys that child. When the small probe at child 2 touches
 * ground, the object stops and flips, and half a second later it switches to shooting: it enables
 * its fire child, health bar and EnmitysHealth, and makes every object tagged "pervent" solid
 * ground. Update writes Speed into the horizontal velocity every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enmity10 : MonoBehaviour
{
    Transform pervent;
    private Animator ani;
    private Rigidbody2D rig;
    public LayerMask mask_ground;
    public Dragon dragon;
    private Transform Right;
    private GameObject fire;
    private GameObject healthbar;
    public GameObject bullet;
    public GameObject RockWalk;
    private AudioSource audio;
    private HealthManager hm;
    private EnmitysHealth eh;
    public AudioClip shooting;

    private float Speed;
    private bool IsWait;
    bool IsWaitShoot;
    bool IsWaitPervent;

    // Start is called before the first frame update
    void Start()
    {
        // Children are looked up by index, so the hierarchy order matters: 0 is the pervent probe,
        // 1 is hidden when walking starts, 2 is the end probe, 3 is the fire point and 4 is the
        // health bar.
        pervent = transform.GetChild(0);
        ani = GetComponent<Animator>();
        rig = GetComponent<Rigidbody2D>();
        Right = transform.GetChild(2);
        fire = transform.GetChild(3).gameObject;
        healthbar = transform.GetChild(4).gameObject;
        audio = GetComponent<AudioSource>();
        hm = GameObject.Find("Player").GetComponent<HealthManager>();
        eh = GetComponent<EnmitysHealth>();
    }

    private bool IsDragon()
    {
        return Physics2D.OverlapCircle(pervent.position, 2.2f, mask_ground);
    }

    private bool IsEnd()
    {
        return Physics2D.OverlapCircle(Right.position, 0.3f, mask_ground);
    }

    // Update is called once per frame
    void Update()
    {
        // IsWait is never cleared, so MovieLaunch starts at most once. Because IsWait is tested
        // first, IsDragon is not reached again after MovieLaunch destroys the pervent child.
        if (!IsWait && IsDragon())
        {
            IsWait = true;
            StartCoroutine(MovieLaunch());
        }
        
        // IsWaitShoot is never reset, so the stop-and-flip and the WaitShoot setup run a single
        // time.
        if (IsEnd() && !IsWaitShoot)
        {
            IsWaitShoot = true;
            Speed = 0;
            ani.Play("WaitShoot", -1, float.NegativeInfinity);
            GetComponent<SpriteRenderer>().flipX = true;
            StartCoroutine(WaitShoot());
        }

        // The check Speed != 0 limits this to the walking phase, because reaching the end probe
        // sets Speed to 0. IsWaitPervent keeps a second WaitPervent from overlapping a running
        // one.
        if (hm.currentHealth == 0 && Speed!=0 && !IsWaitPervent)
        {
            IsWaitPervent = true;
            SetPervent(false, true);
            StartCoroutine(WaitPervent());
        }

        if(eh.CurrentHealth == 0)
        {
            fire.SetActive(false);
        }

        // Only x is driven. Keeping the current y lets gravity act, including the gravity scale of
        // 10 set in WaitShoot.
        rig.velocity = new Vector2(Speed, rig.velocity.y);
    }

    IEnumerator WaitPervent()
    {
        yield return new WaitForSeconds(2.5f);
        SetPervent(true, false);
        IsWaitPervent = false;
    }
    IEnumerator WaitShoot()
    {
        yield return new WaitForSeconds(0.5f);
        ani.Play("Shooter", -1, float.NegativeInfinity);
        fire.SetActive(true);
        healthbar.SetActive(true);
        GetComponent<EnmitysHealth>().enabled = true;

        Camera.main.GetComponent<MainCamera>().LeftCamera = false;
        // Retagging to Ground here means that later SetPervent calls no longer find these objects
        // by the "pervent" tag.
        SetPervent(false, false, true);

        // This local rig shadows the field and refers to RockWalk's body; this.rig below is the
        // enemy's own body.
        Rigidbody2D rig = RockWalk.GetComponent<Rigidbody2D>();
        rig.constraints = 0;
        rig.constraints = RigidbodyConstraints2D.FreezePositionX;
        rig.freezeRotation = true;

        this.rig.constraints = RigidbodyConstraints2D.FreezePositionX;
        this.rig.freezeRotation = true;
        this.rig.gravityScale = 10;
    }

    public void Shoot()
    {
        GameObject i = Instantiate(bullet, fire.transform.position, bullet.transform.rotation) as GameObject;
        // Direction comes from the sign of localScale.x. With scale 1 the bullet moves at -50
        // (leftward) and is mirrored to an x scale of -1.
        i.GetComponent<Rigidbody2D>().velocity = new Vector2(50 * -transform.localScale.x, 0);
        i.transform.localScale = new Vector2(-transform.localScale.x, 1);
        audio.clip = shooting;
        // The clip is assigned even while one is playing, but Play is skipped so that the sound is
        // not restarted.
        if (!audio.isPlaying)
        {
            audio.Play();
        }

        RaycastHit2D[] hits;
        // Damage comes from this 15.5-unit ray, not from the spawned bullet. Each Player-tagged
        // collider along the ray takes 10.
        hits = Physics2D.RaycastAll(fire.transform.position, Vector2.right * -transform.localScale.x, 15.5f);
        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider.tag.Equals("Player"))
            {
                float damage = transform.localScale.x;
                hm.MinusHealth(10, damage, new Vector2(0.2f, 0), 0);
            }
        }
    }

    void SetPervent(bool Action, bool IsTrigger, bool Mask = false)
    {
        // Acts on every object tagged "pervent" in the scene, not only the child. Mask also moves
        // those objects to the Ground layer and tag.
        GameObject[] perventSetting = GameObject.FindGameObjectsWithTag("pervent");
        foreach(GameObject pervent in perventSetting)
        {
            pervent.GetComponent<pervent>().IsAction = Action;
            pervent.GetComponent<BoxCollider2D>().isTrigger = IsTrigger;
            if (Mask)
            {
                pervent.layer = LayerMask.NameToLayer("Ground");
                pervent.tag = "Ground";
            }
        }
    }

    IEnumerator MovieLaunch()
    {
        yield return new WaitForSeconds(1);

        ani.Play("Walk", -1, float.NegativeInfinity);
        GetComponent<SpriteRenderer>().flipX = false;
        transform.GetChild(1).gameObject.SetActive(false);

        MainCamera mc = Camera.main.GetComponent<MainCamera>();

        //左から来る
        float DefX = mc.transform.position.x + mc.horzExtent/2;
        // Example: camera x 0 and horzExtent 8 give DefX 4 and EndX 12. A sprite 2 units wide then
        // gives NewX 11, so the walk ends with the right edge at 12.
        float EndX = DefX+mc.horzExtent;
        float NewX = EndX - GetComponent<SpriteRenderer>().bounds.size.x / 2.0f;
        // Speed is positive, so both this object and dragon move right. Update copies Speed into
        // the velocity every frame.
        dragon.Speed = Speed = 10;

        mc.LeftCamera = true;

        while (true)
        {
            // Polls roughly every 0.01 s. The loop has no other exit, so it runs until NewX is
            // reached.
            yield return new WaitForSeconds(0.01f);
            if (transform.position.x >= NewX)
            {
                Destroy(pervent.gameObject);
                break;
            }
        }
    }
}
