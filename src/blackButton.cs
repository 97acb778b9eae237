/*
 * A pressure button. While the player or a box is on it, obj's Rigidbody2D is freed except for one
 * frozen axis and its rotation, and the button turns blue. When both leave, obj is frozen fully
 * and the button turns black.
 */
using UnityEngine;

public class blackButton : MonoBehaviour {

public GameObject obj;

Rigidbody2D rig;

public bool freezeX = true;
public bool freezeY;

public bool isBox;

public bool IsPlayer;

	void Start () {

		rig = obj.GetComponent<Rigidbody2D>();
				
	}

	void OnTriggerEnter2D(Collider2D other){

		if(other.tag.Equals("Player")){
			IsPlayer = true;
		}

		if(other.tag.Equals("box")){
			isBox = true;
		}

		if(IsPlayer || isBox){
		
		rig.constraints = RigidbodyConstraints2D.None;

		// Each assignment replaces the previous constraints, so only one axis stays frozen, with X
		// taking priority.
		if(freezeX)
		rig.constraints = RigidbodyConstraints2D.FreezePositionX;
		else if(freezeY)
		rig.constraints = RigidbodyConstraints2D.FreezePositionY;
		
			rig.freezeRotation = true;
		
		GetComponent<SpriteRenderer>().color = Library.HexColor("#00A0FFFF");

		}

	}

	void OnTriggerExit2D(Collider2D other){

		if(other.tag.Equals("Player")){
			IsPlayer = false;
		}		

		if(other.tag.Equals("box")){
			isBox = false;
		}

		if(!IsPlayer && !isBox){

		rig.constraints = RigidbodyConstraints2D.FreezeAll;

		GetComponent<SpriteRenderer>().color = Library.HexColor("#000000FF");

		}
	}
	
}
