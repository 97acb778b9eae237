/*
 * A spawned skill that destroys itself, or obj_fix if that is set, after timeDestroy unless it has
 * hit its target tag first. A hit while IsDestroy is set either stops it and plays Explode, or
 * destroys it after timeDestroyButtle. When objScale is set, that object's x scale grows with the
 * distance travelled since Start.
 */
using UnityEngine;
using System.Collections;

public class Skills : MonoBehaviour {

	public float timeDestroy;

	public GameObject objScale;

	public GameObject obj_fix;
	float obj_posx , posx;

	public float fix_scale;

	Rigidbody2D rig;

	Animator ani;

	public bool IsDestroy;

	public float timeDestroyButtle = 0.02f;

	bool isPlayer;

	public bool Handle_Attack;

	public bool IsPlayerTag = true;

	string Nametag = "Player";

	void Start()
	{

		rig = GetComponent<Rigidbody2D>();

			ani = GetComponent<Animator>();

	if(objScale != null){
		obj_posx = objScale.transform.localScale.x;
		posx = transform.position.x;
	}

		StartCoroutine(AutoDestroy());

		// With IsPlayerTag set, the target tag becomes Enmitys instead of Player.
		if(IsPlayerTag){
		
		Nametag = "Enmitys";
		
		
		}

	}

	void Update ()
	{

		if(objScale != null){
		
		float temp = Mathf.Abs(transform.position.x - posx);
		
		// For example, a start scale of 1, a move of 4 units and a fix_scale of 0.5 give an x
		// scale of 3.
		objScale.transform.localScale = new Vector2(Mathf.Abs(obj_posx + (temp * fix_scale)) , 1);
		
	}
		
	}

	void OnTriggerEnter2D(Collider2D other){
	
		
		if(other.tag.Equals(Nametag) && IsDestroy)
		{
            
			isPlayer = true;
			StartCoroutine(DelayDestroy(timeDestroyButtle));
			
		}
		
		
		}

	IEnumerator DelayDestroy(float time){

		yield return new WaitForSeconds(time);
		if (Handle_Attack)
		{

			rig.velocity = new Vector2(0, rig.velocity.y);
			ani.Play("Explode", -1);

		}
		else
			ObjDestroy();
		
	}

	IEnumerator AutoDestroy(){

		yield return new WaitForSeconds(timeDestroy);

		if(!isPlayer){

		ObjDestroy();
		}
		
	}
	
	public void ObjDestroy(){
	
		if(obj_fix == null){
			Destroy(this.gameObject);
		}else{
			Destroy(obj_fix);
		}
	}
	}
