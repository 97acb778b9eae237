/*
 * A trigger that locks an area when the player enters it. On the first entry it disables its
 * BoxCollider2D and activates every child object. On later entries, if UseDragon is set, it
 * disables the second BoxCollider2D and starts the "Idlea" animation on the object named "Red
 * Dragon".
 */
using UnityEngine;

public class LockGround : MonoBehaviour
{
    private BoxCollider2D box;
    private bool IsLock;
    public bool UseDragon = true;
    // Use this for initialization
    void Start()
    {
        box = GetComponent<BoxCollider2D>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player") )
        {
            if (!IsLock)
            {
                IsLock = true;
                box.enabled = false;
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                }
            }
            else if (UseDragon)
            {
                // Index 1 requires at least two BoxCollider2D components on this object.
                GetComponents<BoxCollider2D>()[1].enabled = false;
                GameObject.Find("Red Dragon").GetComponent<Animator>().Play("Idlea", -1, float.NegativeInfinity);
            }
        }
    }

}
