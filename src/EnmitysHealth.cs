/*
 * Tracks an enemy's health and reacts to each change. MinusHealth lowers health, or raises it when
 * given a negative amount. On death it plays the death animation once and pays out coins and sound
 * only the first time. On a non-fatal change it plays the hit animation and spawns a damage
 * marker. Each call then rescales the health bar. Endhit clears the hit state. DestroyThis can
 * spawn an exit hole through a CallHole on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class EnmitysHealth : MonoBehaviour
{
    public int TotalHealth, CurrentHealth;
    public Image bar;
    public bool Trase, hit;
    public GameObject minusHealth;
    private Animator ani;
    public GameObject coins;
    public bool Isdead;
    public int MinCoins, MaxCoins;
    private Information ifm;
    private AudioSource audio;
    public AudioClip dead;
    public bool UsingAudio;
    private CallHole chl;
    // Use this for initialization
    void Start()
    {
        ani = GetComponent<Animator>();
        ifm = GameObject.Find("Information").GetComponent<Information>();
        chl = GetComponent<CallHole>();
        if (UsingAudio)
        {
            this.audio = GetComponent<AudioSource>();
        }

    }

    /// <summary>
    /// mpos sets where the damage marker appears, and Vector2.zero means at this object. AutoDead
    /// skips the sound and coins, but the enemy is still marked dead.
    /// </summary>
    public void MinusHealth(int Minus, Vector2 mpos, bool AutoDead = false)
    {
        CurrentHealth -= Minus;
        if (CurrentHealth <= 0)
        {
            hit = true;
            // Isdead guards the animation, sound and coins, so extra hits on a dead enemy do not
            // repeat them.
            if (!Isdead)
            {
                ani.Play("Dead", -1, float.NegativeInfinity);
            }
            if (!AutoDead)
            {
                if (!Isdead)
                {
                    if (UsingAudio)
                    {
                        audio.clip = dead;
                        audio.Play();
                    }
                    CreateCoins();
                }
            }
            Isdead = true;
            // Health is clamped at 0 so the bar never shrinks below empty.
            CurrentHealth = 0;
        }
        else
        {
            hit = true;
            ani.SetBool("hit", hit);
            if (mpos == Vector2.zero)
            {
                Instantiate(minusHealth, transform.position, transform.rotation);
            }
            else
            {
                Instantiate(minusHealth, mpos, transform.rotation);
            }

        }
        Trase = true;
        UpdataBar();
    }

    private void CreateCoins()
    {
        if (coins != null)
        {
            Instantiate(coins, new Vector2(transform.position.x, transform.position.y + 0.5f), transform.rotation);
        }
        // Random.Range with ints excludes MaxCoins. With 3 and 6 the award is 3, 4 or 5.
        ifm.UpdataCoins(Random.Range(MinCoins, MaxCoins));
    }

    public void Endhit()
    {
        hit = false;
        ani.SetBool("hit", hit);
    }

    public void UpdataBar()
    {
        // Example: 30 of 120 health scales the bar's x to 0.25.
        float currentbar = (float)CurrentHealth / (float)TotalHealth;
        if (bar != null)
        {
            bar.transform.localScale = new Vector2(currentbar, bar.transform.localScale.y);
        }
    }

    public void DestroyThis()
    {
        if (chl != null)
        {
            chl.InstanceHole();
        }
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Removes the object after a delay. The caller must run it with StartCoroutine.
    /// </summary>
    public IEnumerator AutoDestroy(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(this.gameObject);
    }

}
