/*
 * A moving platform with two modes. With LeftRight off, it reverses Speed on reaching an end
 * marker; if TopBottom is set it moves vertically at that speed, otherwise it stands still. With
 * LeftRight on, it eases toward x -30 until it drops below x 9.2, then toward x 30 until it passes
 * x 20.75, and carries the player by parenting them while they touch it.
 */
using UnityEngine;
using System.Collections;

public class RockWalk : MonoBehaviour {

	Rigidbody2D rig;
	public float Speed = 3f;
	public LayerMask mask_endpos;
	public bool LeftRight;
	public bool TopBottom;

	GameObject player;

	void Start () {
		rig = GetComponent<Rigidbody2D>();
        player = GameObject.Find("Player");
	}

    bool IsEndPos()
    {

        return (Physics2D.OverlapCircle(transform.position, 1f, mask_endpos));

    }
    bool Delay;
    bool turn;

    void FixedUpdate () {

        if (!LeftRight)
        {

            if (IsEndPos() && !Delay)
            {

                // The Delay window stops the platform from flipping again while it is still inside
                // the marker's radius.
                Speed = Speed * -1;

                StartCoroutine(StartDelay());


            }
            if (LeftRight)
            {

                rig.velocity = new Vector2(Speed, 0);

            }
            else if (TopBottom)
            {

                rig.velocity = new Vector2(0, Speed);

            }
            else
            {

                rig.velocity = new Vector2(0, 0);

            }
        }
        else {

            if(transform.position.x < 9.2f)
            {

                turn = true;

            }
            if (transform.position.x < 20.75f && turn)
            {

                // Each physics step closes 0.005 of the remaining gap, so the platform slows near
                // the target; at x 10 it moves 0.1.
                transform.position = Vector2.Lerp(transform.position, new Vector2(30, -2.48f), 0.005f);

            }
            else
            {

                turn = false;

                transform.position = Vector2.Lerp(transform.position, new Vector2(-30, -2.48f), 0.002f);


            }


        }
		
	}

    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.tag.Equals("Player") &&  LeftRight & player != null)
        {

            player.transform.parent = transform;

        }

    }
    void OnTriggerExit2D(Collider2D other)
    {

        if (other.tag.Equals("Player") && LeftRight & player != null)
        {

            player.transform.parent = null;

        }

    }

    IEnumerator StartDelay()
    {

        Delay = true;

        yield return new WaitForSeconds(0.3f);

        Delay = false;

    }
}
