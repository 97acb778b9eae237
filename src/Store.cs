/*
 * Character shop that shows the coin total and, for each of five entries, whether that character
 * is in use, owned or buyable. Clicking an owned character selects it. Clicking an affordable one
 * opens Warning, which calls Buy on accept to refresh the display.
 */
using UnityEngine;
using UnityEngine.UI;

public class Store : MonoBehaviour {

	int Count;

	Animator ani;

	public Text Coins;

	public Sprite OwnedButton;
	public Sprite BuyButton;

	public GameObject Shop;

	public GameObject Warning;

	void Start()
	{

		ani = GetComponent<Animator>();
		UpdateTotalCoins();
		StateCharacters();

	}

	void UpdateTotalCoins()
	{

		Coins.text = Library.GetCoins().ToString() + "$";

	}

	void StateCharacters()
	{

		for(int i = 0;i < 5 ; i++)
		{

			GameObject obj = Shop.transform.GetChild(i).gameObject;

			Text state = obj.transform.GetChild(1).GetChild(0).GetComponent<Text>();

			Image imgState = obj.transform.GetChild(1).GetComponent<Image>();

			GameObject icon = obj.transform.GetChild(1).GetChild(1).gameObject;

			// The icon is hidden for owned characters; unowned ones keep their price text, which
			// HanleClick parses.
			if(GetState(i) == 1)
			{

				icon.SetActive(false);
			}

			if(i == Library.GetCharacter())
			{

				imgState.sprite = OwnedButton;
				state.text = "Used";

			}
			else
			{

				imgState.sprite = BuyButton;

				if(GetState(i) == 1)
				{

					state.text = "Use";

				}

			}

		}
	}

	public void HanleClick(int index)
	{

		if(Library.GetCharacter() != index)
		{

			if(GetState(index) == 1)
			{

				Library.SetCharacter(index);

				StateCharacters();

			}
			else
			{

				// The price is read back from the button's text, so that text must hold a whole
				// number or int.Parse throws.
				int PriceStr = int.Parse(Shop.transform.GetChild(index).GetChild(1).GetChild(0).GetComponent<Text>().text.ToString());
				if(PriceStr <= Library.GetCoins())
				{
				Warning.SetActive(true);

				Warning.GetComponent<Warning>().Message("Do you really want to buy ?" , "buy" , PriceStr , index);
				}
			}

		}

	}

	public void Buy()
	{

		UpdateTotalCoins();
		StateCharacters();

	}

	int GetState(int i)
	{

		// Ownership is stored under i + 1, matching the index + 1 that Warning.Message saves, and
		// character 0 always counts as owned.
		int m_state = Library.Getowned(i + 1);

		if(i == 0)
		m_state = 1;

		return m_state;
	}

	public void Close(){

		ani.SetTrigger("Close");

	}

	public void ClosePage(){

		Count++;
		if(Count == 2){

			gameObject.SetActive(false);
			Count = 0;

		}

	}

}
