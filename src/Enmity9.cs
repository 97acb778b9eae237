using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enmity9 : MonoBehaviour
{
    private HealthManager hm;
    private bool IsPlayer;
    private Coroutine damage;
	// Use this for initialization
	void Start () {
        hm = GameObject.Find("Player").GetComponent<HealthManager>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Does nothing if no HealthManager was found at start.
        if (other.tag.Equals("Player")&&hm!=null)
        {
            IsPlayer = true;
            damage = StartCoroutine(MinusHealth());
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag.Equals("Player"))
        {
            IsPlayer = false;
            // Stopped at once, so no hit lands after the player has left and a quick return starts
            // one loop only.
            if (damage != null)
            {
                StopCoroutine(damage);
            }
        }
    }

    /// <summary>
    /// While the player stays inside, this deals 3 damage every 0.1 s, about 30 per second.
    /// </summary>
    IEnumerator MinusHealth()
    {
        while (IsPlayer)
        {
               yield return new WaitForSeconds(0.1f);
               hm.MinusHealth(3, transform.localScale.x,new Vector2(),0);
        }
    }
}
