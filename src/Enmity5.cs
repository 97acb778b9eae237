/*
 * A bomb that explodes once when the player touches it. On that touch it deals 50 damage through
 * the player's HealthManager, plays its explosion animation and plays the explosion clip on a
 * shared sound-effects source. The Minus flag keeps it to one hit. If AutoDead is set, an
 * unexploded bomb removes itself after five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enmity5 : MonoBehaviour
{
    private Animator ani;
    private HealthManager hm;
    private bool Minus;
    private Transform player;

    public bool AutoDead;
    private AudioSource audio;
    public AudioClip Explosion;
    // Use this for initialization
    void Start()
    {
        ani = GetComponent<Animator>();
        GameObject player = GameObject.Find("Player");
        // Uses the third AudioSource on the "Sound Effects" object, so that object needs at least
        // three sources.
        audio = GameObject.Find("Sound Effects").
            GetComponents<AudioSource>()[2];
        if (player != null)
        {
            this.player = player.transform;
            hm = player.GetComponent<HealthManager>();
        }
        if (AutoDead)
        {
            StartCoroutine(AutoDestroy());
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player") && !Minus)
        {
            // Minus is set right after this call, so later touches do no further damage.
            hm.MinusHealth(50, -player.localScale.x,
                new Vector2(0.2f * player.localScale.x,
                -0.5f), 0);
            ani.Play("Boom Explode",-1,float.NegativeInfinity);
            Minus = true;
            audio.clip = Explosion;
            audio.Play();
        }
    }

    IEnumerator AutoDestroy()
    {
        yield return new WaitForSeconds(5);
        // A bomb that has already exploded is not removed here.
        if (!Minus)
        {
            DestroyThis();
        }
    }
    public void DestroyThis()
    {
        Destroy(this.gameObject);
    }
}
