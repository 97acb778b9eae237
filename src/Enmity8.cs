/*
 * An enemy bound to one ground platform that attacks with tentacles. While the player stands over
 * the platform it keeps running the Attack coroutine. After a delay this spawns three tentacles,
 * one under the player and two at random spots on the platform. Each tentacle holds a reference
 * back to this enemy. Until the enemy touches ground its health is kept full. NewPos, called by a
 * dying tentacle, lowers it slightly only during that time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enmity8 : MonoBehaviour
{
    private Animator ani;
    public Transform ground;
    public GameObject tentacles;
    private GameObject Player;
    private bool IsAttack;
    public Transform bottom;
    public LayerMask mask_ground;
    public float time = 0.5f;
    private EnmitysHealth eh;
    private float sizeX,startX;
    private bool IsNewPos = true;
    // Use this for initialization
    void Start()
    {
        Player = GameObject.Find("Player");
        eh = GetComponent<EnmitysHealth>();
    }
    private bool CalculaterPos()
    {
        if (Player != null)
        {
            // The range starts at the platform's transform x, not at the left edge of its bounds.
            // It runs for the width of the bounds.
            sizeX = ground.GetComponent<BoxCollider2D>().bounds.size.x;
            startX = ground.position.x;
        float playerpos = Player.transform.position.x;
        // Example: a platform at x=10 with width 4 covers the player from 10 up to, but not
        // including, 14.
        if (startX <= playerpos && playerpos < startX + sizeX)
            {
                return true;
            }
        }
        return false;
    }

    bool IsGround()
    {
        return Physics2D.OverlapCircle(bottom.position, 0.1f, mask_ground);
    }
    // Update is called once per frame
    void Update()
    {
        if (!IsGround())
        {
            // This keeps the enemy unhurt while it is still off the ground.
            eh.CurrentHealth = eh.TotalHealth;
        }
        if (CalculaterPos()&&!IsAttack)
        {        
            StartCoroutine(Attack());       
        }
        // Once cleared, IsNewPos stays false, so NewPos has no effect from then on.
        if (IsGround()&&IsNewPos)
        {
            IsNewPos = false;
        }
    }

    public void NewPos()
    {
      if (IsNewPos)
            transform.position = new Vector2(transform.position.x,transform.position.y-0.1f);
    }
    IEnumerator Attack()
    {
        IsAttack = true;
         yield return new WaitForSeconds(time);
        // The range is checked again after the wait, so no tentacles appear if the player has
        // left. This call also refreshes startX and sizeX for RandomPos.
        if (CalculaterPos())
        {
           // The tentacle's collider height is added to the platform y, so its base sits near the
           // ground surface.
           GameObject clone = Instantiate(tentacles,
                new Vector2(Player.transform.position.x,
                ground.transform.position.y + tentacles.GetComponent<BoxCollider2D>().size.y - 0.3f),
                tentacles.transform.rotation) as GameObject;
            clone.GetComponent<ojbE8>().minion = this;
            GameObject clone1 = Instantiate(tentacles, RandomPos(), tentacles.transform.rotation) as GameObject;
            clone1.GetComponent<ojbE8>().minion = this;
            GameObject clone2 = Instantiate(tentacles, RandomPos(), tentacles.transform.rotation) as GameObject;
            clone2.GetComponent<ojbE8>().minion = this;
        }
        IsAttack = false;
    }

    private Vector2 RandomPos()
    {
        return new Vector2(Random.Range(startX,startX+sizeX),ground.transform.position.y + tentacles.GetComponent<BoxCollider2D>().size.y - 0.4f);
    }
}
