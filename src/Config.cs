/*
 * When Active, spawns the prefab chosen by Library.GetCharacter() at the origin, then moves its
 * first child to the scene object named sp0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Config : MonoBehaviour {
	public GameObject[] Character;

	public bool Active;

	void Awake() {
		if (Active) {
			GameObject temp = Character[Library.GetCharacter()];
			temp = Instantiate(temp, new Vector2(0, 0), temp.transform.rotation) as GameObject;
			temp = temp.transform.GetChild(0).gameObject;
			temp.transform.position = GameObject.Find("sp0").transform.position;
		}
	}
}
