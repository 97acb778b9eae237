/*
 * On contact with the player while IsAction is set, calls MinusHealth with the player's whole
 * current health.
 */
using UnityEngine;

public class pervent : MonoBehaviour {

HealthManager hm;

public bool IsAction = true;
	
void Start () {

			hm = GameObject.Find("Player").GetComponent<HealthManager>();
	
	}
	
	void OnTriggerEnter2D(Collider2D other){
	
	if(other.tag.Equals("Player") && IsAction && hm != null){
	
	
	hm.MinusHealth(hm.currentHealth, transform.localScale.x , new Vector2(0, 0), 0 , null);	
	
	}
	
	}
}
