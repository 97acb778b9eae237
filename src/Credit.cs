/*
 * Shows the Menu panel on demand and closes it through the Animator's Close trigger.
 */
using UnityEngine;

public class Credit : MonoBehaviour {

	public GameObject Menu;

	Animator ani;

	int Count;

	void Start () {
	
		ani = GetComponent<Animator>();

	}
	//Show and close image

	public void ShowGUI(){Menu.SetActive(true); }
	public void CloseGUI(){ani.SetTrigger("Close"); }

	//Close page

	void ClosePage(){
	
		Count++;
		// Menu hides only on every second ClosePage call, and the counter then resets.
		if(Count >= 2)
		{
		Menu.SetActive(false);
		Count = 0;
		}

	}
}
