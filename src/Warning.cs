/*
 * Confirmation dialog filled in by Message. Accepting runs the stored command on the next
 * ClosePage call: it either quits, or for buy it spends old coins, marks the item owned and
 * refreshes the store.
 */
using UnityEngine;
using UnityEngine.UI;

public class Warning : MonoBehaviour {

	Animator ani;

	public Text content;

	string command;

	public Store store;

	int old;

	int index;

	bool IsAccept;

	int Count;

	void Start () {

		ani = GetComponent<Animator>();

	}

	public void Message(string content , string command , int old = 0 , int index = 0)
	{

		this.command = command;
		this.content.text = content;
		this.old = old;
		// This is stored as index + 1 to match the key that Store.GetState reads.
		this.index = index+1;

	}

	public void OnAccept()
	{

		IsAccept = true;

		OnClose();

	}

	public void OnClose()
	{

		ani.SetTrigger("Close");

	}

	public void ClosePage()
	{
		if(IsAccept){
			
			IsAccept = false;

			if(command.Equals("quit"))
			{

				Application.Quit();

			}

			if(command.Equals("buy"))
			{

				Library.SetCoins(-old);
				Library.Setowned(index);
				store.Buy();


			}

		}

		Count++;

		if(Count == 2)
		{
			gameObject.SetActive(false);
			Count = 0;
		}

	}

}
