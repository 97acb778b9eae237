/*
 * Makes a coin pop straight up with a vertical speed of 10, keeping its horizontal speed, and
 * removes it 0.6 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coins : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Rigidbody2D rig = GetComponent<Rigidbody2D>();
        rig.velocity = new Vector2(rig.velocity.x, 10);
        StartCoroutine(AutoDestroyCoins());
    }

    IEnumerator AutoDestroyCoins()
    {
        yield return new WaitForSeconds(0.6f);
        Destroy(this.gameObject);
    }

}
