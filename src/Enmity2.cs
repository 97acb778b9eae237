/*
 * Runs a bird that waits until the player is within Distance of the turn point. It then flies at
 * DefaultSpeed in its facing direction, with a 5 s AutoDestroy timer. Touching the player makes it
 * explode and damage the player by 30. BirdDead instead knocks it upward and shortens the timer to
 * 2 s. Each path checks both dead and explode, so only one of the two can happen.
 */
using UnityEngine;

public class Enmity2 : MonoBehaviour
{
    private Rigidbody2D rig;
    public float DefaultSpeed = -10f;
    public Transform turn;
    public float Distance = 2.5f;
    private Animator ani;
    private bool stop;
    private bool dead;
    private bool explode;
    private float Speed;
    public LayerMask mask_player;
    private Coroutine autodead;
    private EnmitysHealth eh;
    private AudioSource audio;
    public AudioClip Explosion;

    // Start is called before the first frame update
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
        eh = GetComponent<EnmitysHealth>();
        // Uses the second AudioSource on the Sound Effects object, so that object needs at least
        // two sources.
        audio = GameObject.Find("Sound Effects").GetComponents<AudioSource>()[1];
    }

    // Update is called once per frame
    void Update()
    {
        bool IsTurn = Physics2D.OverlapCircle(turn.transform.position, Distance, mask_player);
        if (IsTurn && !stop)
        {
            stop = true;
            // Speed stays 0 until this first detection, so the bird holds its position. With the
            // default of -10 and scale 1, it then moves left at 10.
            Speed = DefaultSpeed;
            autodead = StartCoroutine(eh.AutoDestroy(5f));
        }

        // After an explosion dead stays false, so this line keeps forcing x velocity to 0. After
        // BirdDead it stops, which leaves the body to physics.
        if (!dead)
        {
            rig.velocity = new Vector2(Speed * transform.localScale.x, rig.velocity.y);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player") && !dead && !explode)
        {
            // autodead is set only once the bird has started moving; before then there is nothing
            // to stop.
            if (autodead != null)
            {
                StopCoroutine(autodead);
            }
            explode = true;
            Speed = 0f;
            eh.Isdead = true;
            eh.MinusHealth(1, Vector2.zero, false);
            ani.Play("Explode", -1, float.NegativeInfinity);
            other.GetComponent<HealthManager>().MinusHealth(30, 2, new Vector2(0, 0), 5);

            //SE
            audio.clip = Explosion;
            audio.Play();
        }
    }

    public void BirdDead()
    {
        if (!dead && !explode)
        {
            dead = true;
            rig.velocity = new Vector2(0, 15);
            rig.constraints = 0;
            rig.freezeRotation = true;

            if (autodead != null)
            {
                StopCoroutine(autodead);
            }
            StartCoroutine(eh.AutoDestroy(2f));
        }
    }
}
