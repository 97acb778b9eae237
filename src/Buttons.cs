/*
 * Menu buttons open the play, store or warning panel, each only when none of the three is already
 * active.
 */
using UnityEngine;

public class Buttons : MonoBehaviour {

	public GameObject playSelect;
	public GameObject Store;
	public GameObject Warning;

	//check status pages

	bool IsAction(){

		if(!Store.active && !playSelect.active && !Warning.active)
			return true;
		
		return false;
	}

	//Check button clicks

	public void OnPlay(){

		if(IsAction())
			playSelect.SetActive(true);
       
	}

	public void OnStore(){

		if(IsAction())
		Store.SetActive(true);

	}

	public void OnExit(){
		
		if(IsAction()){
		Warning.SetActive(true);
 	
		// The quit command carries no price or index, so both are zero.
		Warning.GetComponent<Warning>().Message("Do you really want to quit ?" , "quit" , 0 , 0);
		}
	}

}
