/*
 * Tracks player health and its bar. MinusHealth subtracts damage, spawns a popup, knocks the body
 * back unless the dash holds LockX, and clamps at 0 while setting dead, which Controller reads to
 * begin death. UpdataUI scales the bar by the health ratio; the first time it hits 0 it plays the
 * death sound and stops a looping skill sound, and IsPlayingSound blocks a repeat until Revival
 * resets it.
 */
using UnityEngine.UI;
using UnityEngine;
public class HealthManager : MonoBehaviour {
	public int totalHealth = 1000;
	public int currentHealth = 1000;
	public GameObject minusHealth;
	Rigidbody2D rig;
	SoundEffects sf;
	public Image lifeBar;
	public bool dead;
	SoundPlayer sp;
	Controller ctl;
	// Use this for initialization
	void Start () {
		rig = GetComponent<Rigidbody2D>();
		sf = GameObject.Find("Sound Effects").GetComponent<SoundEffects>();
		sp = GetComponent<SoundPlayer>();
		ctl = GetComponent<Controller>();
		lifeBar = GameObject.Find("Life").GetComponent<Image>();
	}
	/// <summary>
	/// Knockback is speed times Derection with vertical velocity zeroed, so 5 and -1 give x
	/// velocity -5; fix offsets the popup from the player.
	/// </summary>
	public void MinusHealth(int Minus, float Derection, Vector2 fix, float speed=5, GameObject obj = null){
		currentHealth-= Minus;
		if(obj == null){
			obj = minusHealth;
		}
		Instantiate(obj, new Vector2(transform.position.x + fix.x, transform.position.y + fix.y), transform.rotation);
		if(!GetComponent<Controller>().LockX){
			rig.velocity = new Vector2(speed * Derection, 0);
		}
		if(currentHealth <= 0){
			dead = true;
			currentHealth = 0;
		}
		UpdataUI();
	}
	public void PlusHealth(int PlusHP){
		currentHealth += PlusHP;
		if(currentHealth > totalHealth){
			currentHealth = totalHealth;
		}
		UpdataUI();
	}
	public void UpdataUI(){
		float _p = (float)currentHealth / (float)totalHealth;
		if(_p <= 0 && !IsPlayingSound){
			_p = 0;
			if(sp.IsLoop){
				sp.CloseSound(sp.index);
				ctl.EndAttack();
				ctl.plusPW = false;
			}
			sf.PlaySound(1);
			IsPlayingSound = true;
		}
		lifeBar.transform.localScale = new Vector2(_p, 1);
	}
	public bool IsPlayingSound;

}
