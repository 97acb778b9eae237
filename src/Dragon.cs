/*
 * A rideable dragon. Once its collider is no longer a trigger, a Player contact locks the player's
 * horizontal control. After a short wait the dragon moves along x at DefSpeed and drags the player
 * with it at a fixed offset. When it overlaps ground within one unit it stops, turns back into a
 * trigger and unlocks the player. It then saves its position to Library and removes itself half a
 * second later.
 */
using UnityEngine;
using System.Collections;

public class Dragon : MonoBehaviour {

	public float Speed;

    bool IsSpeech = true;
    public float DefSpeed = 6f;

	BoxCollider2D body;

	Rigidbody2D rig;

	bool IsFly;

	bool IsDestroy;

	bool IsDead;

	Transform player;

	float Distace , PosY;

	Controller ctl;

	HealthManager hm;

	public LayerMask mask_ground;
	
	void Start () {
	
		body = GetComponent<BoxCollider2D>();

		rig = GetComponent<Rigidbody2D>();

		player = GameObject.Find("Player").transform;
		
		ctl = player.gameObject.GetComponent<Controller>();

		hm = player.gameObject.GetComponent<HealthManager>();

	}

    bool IsEndPos()
    {
        
        
        return (Physics2D.OverlapCircle(transform.position, 1f , mask_ground));

    }
	
	void Update () {

        if(body.isTrigger == false && IsSpeech)
        {

            IsSpeech = false;

            transform.GetChild(0).gameObject.SetActive(false);

        }

	 if(Speed != 0 && player != null){
		
			// Distace, taken in Fly, keeps the player at the same horizontal offset from the
			// dragon on every frame.
			player.position = new Vector2(transform.position.x + Distace, player.position.y);
		}

        if (IsEndPos() && !IsDestroy)
        {
            
            Speed = 0;
            body.isTrigger = true;
            ctl.LockX = false;
            StartCoroutine(DestroyThis());

        }

		if(hm.dead && Speed != 0){
	
		IsDead = true;
	
		}

		// If the player dies and comes back during the ride, its y is reset to PosY, the height
		// saved when the ride began.
		if(IsDead && !hm.dead && Speed != 0){
	
		if(player != null){
		player.position = new Vector2(player.position.x,PosY);
		}

		IsDead = false;
	}
	
	
    rig.velocity = new Vector2(Speed , rig.velocity.y);

	}

	void OnTriggerEnter2D(Collider2D other)
	{
	
		if(other.tag.Equals("Player") && !body.isTrigger && !IsFly)
		{

			StartCoroutine(Fly());
			
		}
		
	}

	IEnumerator Fly(){

		ctl.LockX = true;

		IsFly = true;
		
		Distace = player.position.x - transform.position.x;
		PosY = player.position.y;	

		yield return new WaitForSeconds(0.3f);
		
		Speed = DefSpeed;

	}

	IEnumerator DestroyThis(){

		IsDestroy = true;

		Library.SavePosition = transform.position;
		yield return new WaitForSeconds(0.5f);

		Destroy(this.gameObject);

	}
}
