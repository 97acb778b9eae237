/*
 * Moves this object sideways by each frame's change in x of the player's Right child, so it keeps
 * its offset from that point. It does nothing if the object had no children at Start.
 */
using UnityEngine;

public class FixSkills : MonoBehaviour {

	Transform playerRight;
	float SnapX;
	float DistaceX;
	int Child;
	
	void Start () {
	
		playerRight = GameObject.Find("Player").transform.FindChild("Right");
		SnapX = playerRight.position.x;
		Child = transform.childCount;
	
	}
	
	void Update () {
	
	if(playerRight != null && Child != 0){
	
	if(playerRight.position.x != SnapX){
				
			DistaceX = playerRight.position.x - SnapX;
				
			transform.position = new Vector2(transform.position.x + DistaceX,transform.position.y);
			SnapX = playerRight.position.x;
	
	}
	
	}
	
	}
}
