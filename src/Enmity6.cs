/*
 * Throws bombs. Attack spawns a copy of the bomb prefab in front of this object, marks it to
 * remove itself if it never explodes, and launches it upward and backward.
 */
using UnityEngine;
public class Enmity6 : MonoBehaviour
{
    public GameObject boom;
    public float distance = 0;
    public float Mindistace = -5;
    public float Maxdistance = -7;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Attack()
    {
        // Picks a value between -7 and -5. With a localScale.x of 1, the bomb spawns 0.6 to the
        // left and flies left at 5 to 7, rising at 5.
        distance = Random.Range(Mindistace, Maxdistance);
        GameObject clone = Instantiate(boom,
            new Vector2(transform.position.x + -0.6f * transform.localScale.x
            , transform.position.y), transform.rotation) as GameObject;
        clone.GetComponent<Enmity5>().AutoDead = true;
        Rigidbody2D cloneag = clone.GetComponent<Rigidbody2D>();
        cloneag.velocity = new Vector2(distance*transform.localScale.x, 5);

    }
}
