/*
 * A boss that heals when one of its enmity14 bombs hits the player. It restores up to 100 missing
 * health, then pauses for half a second before another heal can happen. When its own health
 * reaches zero it destroys all of those bombs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enmity15 : MonoBehaviour
{
    private EnmitysHealth eh;
    private HealthManager hm;
    private Transform Player;
    public enmity14[] em14s;
    private bool IsWait;
    // Use this for initialization
    void Start()
    {
        eh = GetComponent<EnmitysHealth>();
        GameObject player = GameObject.Find("Player");
        hm = player.GetComponent<HealthManager>();
        Player = player.transform;
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < em14s.Length; i++)
        {
            // Complite stays true until the bomb resets, so the IsWait pause stops a heal every
            // frame. StartCoroutine sets IsWait at once, so one frame heals only once.
            if (em14s[i].Complite&&!IsWait)
            {
                if (eh.CurrentHealth < eh.TotalHealth) {
                    int currentHealth = eh.TotalHealth - eh.CurrentHealth;
                    if (currentHealth > 100)
                    {
                        currentHealth = 100;
                    }
                    // Example: total 500 and current 350 give 150 missing, capped to 100, so
                    // MinusHealth(-100) raises health to 450. The mpos value places that marker
                    // 100 units below the world origin.
                    eh.MinusHealth(-currentHealth,new Vector2(0,-100),false);
                }
                StartCoroutine(Wait());
            }
        }
        if (eh.CurrentHealth<=0)
        {
            for (int i = 0; i < em14s.Length; i++)
            {
                Destroy(em14s[i].gameObject);
            }
        }
    }

    IEnumerator Wait()
    {
        IsWait = true;
        yield return new WaitForSeconds(0.5f);
        IsWait = false;
    }


}
