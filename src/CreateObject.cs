/*
 * Activates obj when EnmitysHealth reaches exactly zero, then removes only this component so it
 * happens once.
 */
using UnityEngine;

public class CreateObject : MonoBehaviour {

	public GameObject obj;

	EnmitysHealth eh;

	void Start () {

		eh = GetComponent<EnmitysHealth>();
		
	}
	
	void Update () {
	
		if(eh.CurrentHealth == 0)
		{

			obj.SetActive(true);
			Destroy(this);
			
		}
		
	}
}
