/*
 * Touching the chest makes the dragon's collider solid, which lets Dragon start flying, and then
 * removes the chest.
 */
using UnityEngine;

public class Chest : MonoBehaviour {

	GameObject dragon;

	void Start () {
	
	dragon = GameObject.Find("dragon");
	
	}

	void OnTriggerEnter2D(Collider2D other)
	{
	
		if (other.tag.Equals("Player"))
		{

			dragon.GetComponent<BoxCollider2D>().isTrigger = false;
			
			Destroy(this.gameObject);

		}
		
	}
}
