/*
 * Explodes when the player walks into its trigger. Entering sets the Explode animator trigger.
 * Explosion then throws the body upward, deals 200 damage if the player is still inside, and
 * destroys the object one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enmity11 : MonoBehaviour
{
    private Animator ani;
    private Rigidbody2D rig;
    bool IsPlayer;
    private HealthManager hm;

    // Start is called before the first frame update
    void Start()
    {
        ani = GetComponent<Animator>();
        rig = GetComponent<Rigidbody2D>();
        hm = GameObject.Find("Player").GetComponent<HealthManager>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player"))
        {
            IsPlayer = true;
            ani.SetTrigger("Explode");
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag.Equals("Player"))
        {
            IsPlayer = false;
        }
    }

    public void Explosion()
    {
        rig.isKinematic = false;
        rig.velocity = new Vector2(rig.velocity.x, 20);
        // OnTriggerExit2D clears IsPlayer, so a player who leaves before Explosion runs takes no
        // damage.
        if (IsPlayer)
        {
            if (hm != null)
            {
                hm.MinusHealth(200, transform.localScale.x, new Vector2(0, 0), 0);
            }
        }
        StartCoroutine(ThisDestroy());
    }

    IEnumerator ThisDestroy()
    {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}
