/*
 * On Start, each unlocked level's button gets a sprite for its star count. Picking an unlocked
 * level, or closing, plays the Close animation. The second ClosePage call then hides the panel
 * and, if a level was picked, loads scene "level" plus its number.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour {
	
	Animator ani;
	int Count;

	bool IsPlay;

	public Sprite Level1Star;
	public Sprite Level2Star;
	public Sprite Level3Star;

	public GameObject loading;

	GameObject infoUpdate;

	int current_level = 1;

	int level = 1;
	
	void Start () {

		ani = GetComponent<Animator>();

		SetLevelInfomation();

		infoUpdate = GameObject.Find("infoupdate");
		
	}

	void SetLevelInfomation()
	{
		current_level = Library.GetLevel();
		// Buttons start at child index 1, so levels 1 to current_level map to children 1 to
		// current_level, and child 0 is skipped.
		for (int i = 1; i < current_level + 1; i++)
		{
			GameObject obj = gameObject.transform.GetChild(i).gameObject;

			obj.transform.GetChild(1).gameObject.SetActive(false);
			Image ImgLevel = obj.GetComponent<Image>();
			int IsStar = Library.GetStar(i);
			if(IsStar == 1)
			{

				ImgLevel.sprite = Level1Star;

			}else if(IsStar == 2)
			{

				ImgLevel.sprite = Level2Star;

			}else if(IsStar == 3)
			{

				ImgLevel.sprite = Level3Star;

			}
			else
			{
				// Unlocked levels without a star count of 1 to 3 are tinted instead of getting a
				// sprite.
				ImgLevel.color = Library.HexColor("#A3FF10FF");
			}
		}
	}

	public void OnPlayLevel(int level)
	{
		if(level <= current_level)
		{
			this.level = level;
			ani.SetTrigger("Close");
			IsPlay = true;
		}
	}

	public void OnClose()
	{

		ani.SetTrigger("Close");

	}
	
	public void ShowInfoUpdate()
	{
		infoUpdate.GetComponent<Text>().enabled = true;

		// Stopping the previous wait restarts the one-second timer each time the text is shown
		// again.
		if(Wait != null)
		StopCoroutine(Wait);

		Wait = StartCoroutine(WaitClose());

	}

	Coroutine Wait;

	IEnumerator WaitClose()
	{
		yield return new WaitForSeconds(1f);
		infoUpdate.GetComponent<Text>().enabled = false;
	}
	public void ClosePage()
	{

		Count++;

		if (Count == 2)
		{

			gameObject.SetActive(false);
			Count = 0;

			if(IsPlay)
			{
				loading.SetActive(true);
				SceneManager.LoadScene("level" + level);
			}
		}

	}
}
