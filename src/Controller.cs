/*
 * Drives the player each frame: it reads keys through CF2Input, sets horizontal velocity and
 * facing (the sign of localScale.x), jumps with one extra jump in the air, and starts skills that
 * cost power from PowerManager. UseAttack holds the running skill, and while it is nonzero all
 * movement, jump and attack input is skipped until EndAttack clears it. Death comes from touching
 * the deadly ground layer or from HealthManager.dead; the Dead animation plays once, then Dead and
 * Revival spend a heart and either refill health or show the lose menu. Effects spawns skill
 * projectiles offset from Right and mirrored by facing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ControlFreak2;
public class Controller : MonoBehaviour {
	Rigidbody2D rig;
	Animator ani;
	public float PlusDame = 1, Speed, Jump = 10;
	/// <summary>
	/// DoubleJump is armed by a ground jump and used up by the air jump; isdead latches so the
	/// death steps in Update run once until Revival clears it.
	/// </summary>
	bool DoubleJump, isdead;
	public bool plusPW;
	public LayerMask mask_ground, mask_deadGround;
	public Transform Right, Bottom;
	bool RightGround;
	/// <summary>
	/// AttackJ cycles 1 to 3 through PlusSkillJ and is the skill J fires; AttackK counts K presses,
	/// so presses one and two fire skill 5 and the third fires skill 6 and resets the count to 0.
	/// </summary>
	int AttackJ = 1, AttackK;
	/// <summary>
	/// CurrentAttack keeps the last skill started, even after EndAttack, and DamesManager reads it
	/// to pick the damage entry.
	/// </summary>
	public int CurrentAttack;
	int UseAttack;
	/// <summary>
	/// Both arrays are indexed by skill minus one, so skill 7 reads entry 6 and each array needs at
	/// least seven entries.
	/// </summary>
	public Vector2[] fixPosEffect;
	public float[] SpeedSkill;
	public bool FixAttack7, UseShadow, fixDirection;
	public GameObject Effect_skill_3, Effect_skill_5, Effect_skill_6, Effect_skill_7;
	public GameObject DeadEffect, deadEffect;
	GameObject ctf;
	public GameObject Shadow;
	public ParticleSystem ps;
	PowerManager pm;
	HealthManager hm;
	SoundPlayer sp;
	public bool IsJumpWalk, LockX;
	public Material Mdefault, MFullPower;
	public Text heart;
	ADS admob;
	void Start () {
		rig = GetComponent<Rigidbody2D>();
		ani = GetComponent<Animator>();
		pm = GetComponent<PowerManager>();
		hm = GetComponent<HealthManager>();
		sp = GetComponent<SoundPlayer>();
		ctf = GameObject.Find("Control Freark");
		ps = GameObject.Find("Life effect").GetComponent<ParticleSystem>();
		heart = GameObject.Find("THeart").GetComponent<Text>();
		heart.text = string.Format("{0:00}", Library.heart);
		admob = Camera.main.gameObject.GetComponent<ADS>();
	}
	public bool IsGround(){
		// The ground probe uses radius 0.1, while ISDead uses 0.01, so deadly ground must be
		// touched much more closely to count.
		return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_ground);
	}
	bool ISDead(){
		return Physics2D.OverlapCircle(Bottom.position, 0.01f, mask_deadGround);
	}
	void OnTriggerEnter2D(Collider2D other){
		if(other.tag.Contains("Ground")){
			// While a trigger tagged with "Ground" is touched, Update forces Speed to 0 after
			// input is read.
			RightGround = true;
		}
	}
	void OnTriggerExit2D(Collider2D other){
		if(other.tag.Contains("Ground")){
			RightGround = false;
		}
	}
	void Update(){
		Speed = 0;
		bool ground = IsGround();
		bool dd = ISDead();
		// The else-if chain gives D and A priority, so an attack key only fires when no direction
		// is held and the player is grounded; jump is checked on its own so it combines with
		// walking.
		if(UseAttack == 0 && !dd){
			if(CF2Input.GetKey(KeyCode.D)){
				Speed = 8;
				transform.localScale = new Vector2(1, 1);
			}
			else if(CF2Input.GetKey(KeyCode.A)){
				Speed = -8;
				transform.localScale = new Vector2(-1, 1);
			}
			else if(CF2Input.GetKeyDown(KeyCode.J) && ground){
				handleAttack(AttackJ);
			}
			else if(CF2Input.GetKey(KeyCode.I) && ground){
				handleAttack(4);
			}
			else if(CF2Input.GetKeyDown(KeyCode.K) && ground){
				AttackK++;
				if(AttackK <= 2){
					handleAttack(5);
				}else{
					handleAttack(6);
					AttackK = 0;
				}
			}
			else if(CF2Input.GetKeyDown(KeyCode.L) && ground){
				handleAttack(7);
			}
			if(CF2Input.GetKeyDown(KeyCode.Space)){
				if(ground){
					rig.velocity = new Vector2(rig.velocity.x, Jump);
					DoubleJump = true;
					sp.PlaySound(7, false, 1);
				}
				else if(DoubleJump){
					rig.velocity = new Vector2(rig.velocity.x, Jump);
					DoubleJump = false;
					sp.PlaySound(7, false, 1);
				}
			}
		}
		if(CF2Input.GetKeyUp(KeyCode.I)){
			EndAttack();
		}
		if(RightGround){
			Speed = 0;
		}
		if(dd || hm.dead){
			if(!isdead){
				hm.currentHealth = 0;
				hm.UpdataUI();
				ani.Play("Dead", -1, Mathf.NegativeInfinity);
				deadEffect = Instantiate(DeadEffect, transform.position, transform.rotation) as GameObject;
				isdead = true;
			}
		}
		// IsJumpWalk is false only when airborne and standing still.
		if(!ground && Speed == 0){
			IsJumpWalk = false;
		}else{
			IsJumpWalk = true;
		}
		ani.SetBool("Ground", ground);
		ani.SetFloat("Speed", Mathf.Abs(Speed));
		// LockX is held by the dash in handleWA, so its velocity is not overwritten here.
		if(!LockX)
			rig.velocity = new Vector2(Speed, rig.velocity.y);
	}
	void PlusPower(){
		StartCoroutine(UsePlusPower());
	}
	/// <summary>
	/// Loops clip UseAttack minus one and adds 15 power every 0.1 s while plusPW is set, about 150
	/// per second up to TotalPower, then stops the sound once plusPW is cleared by StatePlusPW(0),
	/// Revival or HealthManager.
	/// </summary>
	IEnumerator UsePlusPower(){
		sp.PlaySound(UseAttack - 1, true);
		while (plusPW) {
			yield return new WaitForSeconds (0.1f);
			pm.PlusPower (15);
		}
		sp.CloseSound();
	}
	/// <summary>
	/// Pauses the animation, removes the death effect, freezes the body, then Revival runs 0.5 s
	/// later.
	/// </summary>
	public void Dead(){
		ani.speed = 0;
		Destroy(deadEffect);
		hm.dead = true;
		rig.constraints = RigidbodyConstraints2D.FreezeAll;
		StartCoroutine(Revival());
	}
	IEnumerator Revival(){
		yield return new WaitForSeconds(0.5f);
		transform.rotation = Quaternion.Euler(0, 0, 0);
		rig.constraints = RigidbodyConstraints2D.None;
		rig.freezeRotation = true;
		hm.dead = isdead = hm.IsPlayingSound = false;
		ani.speed = 1;
		// With 3 hearts nheart is 2 and the text shows "02"; at 0 the control object is hidden,
		// the lose menu is shown and all audio is muted, otherwise health is refilled by
		// totalHealth and clamped in PlusHealth.
		int nheart = Library.heart - 1;
		if(nheart == 0){
			ctf.SetActive(false);
			GameObject.Find("Information").GetComponent<Information>().loseMenu.SetActive(true);
			AudioListener.volume = 0;
		}else{
			hm.PlusHealth(hm.totalHealth);
		}
		heart.text = string.Format("{0:00}", nheart);
		// rd is 0, 1 or 2, so an interstitial is tried two times in three, only if loaded, and
		// another is requested after showing.
		int rd = Random.Range(0, 3);
		if (admob.FullScreenAD != null && rd < 2){
			if (admob.FullScreenAD.IsLoaded()) {
				admob.FullScreenAD.Show ();
				admob.RequestInterstitial ();
			} 
		}
		Library.RevivalPlayer(gameObject);
		if (plusPW){
			plusPW = false;
		}
		ps.Play ();
		ani.Play("Idlea", -1, Mathf.NegativeInfinity);
	}
	public void StatePlusPW(int check){
		// Value 1 starts the power gain only when it is not already on, so one coroutine runs; 0
		// stops it; other values do nothing.
		if (check == 1 && !plusPW) {
			plusPW = true;
			PlusPower ();
		}else if(check == 0){
			plusPW = false;
		}
	}
	public void PlusSkillJ(){
		AttackJ++;
		if(AttackJ >= 4){
			AttackJ = 1;
		}
	}
	void handleAttack(int Skill){
		// The cost comes from SkillPower at skill minus one; without enough power nothing starts
		// and UseAttack stays 0. Skill 4 plays no sound here.
		int usepow = pm.SkillPower[Skill - 1];
		if(usepow <= pm.CurrentPower){
			UseAttack = CurrentAttack = Skill;
			if(UseAttack != 4){
				sp.PlaySound(UseAttack - 1);
			}
			if(UseAttack == 7 && UseShadow){
				shadows = Instantiate(Shadow, new Vector2(0, 0), Shadow.transform.rotation) as GameObject;
				shadows.GetComponent<Canvas>().worldCamera = Camera.main;
			}
			ani.SetInteger("Attacks", Skill);
			pm.UsePower(usepow);
		}
	}
	GameObject shadows;
	public void EndAttack(){
		UseAttack = 0;
		if(UseShadow && shadows != null){
			Destroy(shadows);
		}
		ani.SetInteger("Attacks", UseAttack);
	}
	public void WalkAttack(float time){
		StartCoroutine(handleWA(time));
	}
	/// <summary>
	/// Locks X, freezes the animation and moves at 30 in the facing direction for time seconds,
	/// then steps speed down 30, 29, …, 0 with a 0.01 s wait each (31 steps, at least about 0.31
	/// s), then unlocks.
	/// </summary>
	IEnumerator handleWA(float time){
		LockX = true;
		ani.speed = 0;
		setSpeedX(30);
		yield return new WaitForSeconds(time);
		for(int i = 30; i >= 0; i--){
			yield return new WaitForSeconds(0.01f);
			setSpeedX(i);
		}
		ani.speed = 1;
		LockX = false;
	}
	void setSpeedX(float X){
		rig.velocity = new Vector2(X * transform.localScale.x, rig.velocity.y);
	}
	public void Effects(int Skill){
		// Spawn x is Right.x plus the offset times direction; facing left with an offset of 0.5
		// spawns 0.5 to the left of Right. Skills 5 to 7 move the third child when it exists; 6
		// and 7 skip spawning without a prefab but still run WaitAni.
		float direction = transform.localScale.x;
		if(Skill == 3){
			GameObject obj = Instantiate(Effect_skill_3, new Vector2(Right.position.x + (fixPosEffect[2].x * direction), Right.position.y + fixPosEffect[2].y), Right.rotation) as GameObject;
			obj.transform.localScale = transform.localScale;
			obj.GetComponent<Rigidbody2D>().velocity = new Vector2(direction * SpeedSkill[2], 0);
		}
		else if(Skill == 5){
			GameObject obj = Instantiate(Effect_skill_5, new Vector2(Right.position.x + (fixPosEffect[4].x * direction), Right.position.y + fixPosEffect[4].y), Right.rotation) as GameObject;
			obj.transform.localScale *= direction;
			GameObject fob = obj.transform.GetChild(2).gameObject;
			fob.GetComponent<Rigidbody2D>().velocity = new Vector2(direction * SpeedSkill[4], 0);
			StartCoroutine(WaitAni(0.3f));
		}
		else if(Skill == 6){
			if(Effect_skill_6 != null){
				GameObject obj = Instantiate(Effect_skill_6, new Vector2(Right.position.x + (fixPosEffect[5].x * direction), Right.position.y + fixPosEffect[5].y), Right.rotation) as GameObject;
				GameObject fob = obj;
				obj.transform.localScale *= direction;
				if(obj.transform.childCount != 0){
					fob = obj.transform.GetChild(2).gameObject;
				}
				fob.GetComponent<Rigidbody2D>().velocity = new Vector2(direction * SpeedSkill[5], 0);
			}
			StartCoroutine(WaitAni(0.5f));
		}
		else if(Skill == 7){
			if(Effect_skill_7 != null){
				GameObject obj = Instantiate(Effect_skill_7, new Vector2(Right.position.x + (fixPosEffect[6].x * direction), Right.position.y + fixPosEffect[6].y), Right.rotation) as GameObject;
				GameObject fob = obj;
				obj.transform.localScale *= direction;
				if(obj.transform.childCount != 0){
					fob = obj.transform.GetChild(2).gameObject;
				}
				fob.GetComponent<Rigidbody2D>().velocity = new Vector2(direction * SpeedSkill[6], 0);
			}
			StartCoroutine(WaitAni(0.5f));
		}
	}
	/// <summary>
	/// Pauses the animation for time, then ends the attack unless FixAttack7 is set and skill 7 is
	/// running, which keeps skill 7 active.
	/// </summary>
	IEnumerator WaitAni(float time){
		ani.speed = 0;
		yield return new WaitForSeconds(time);
		if(!FixAttack7){
			EndAttack();
		}
		if(FixAttack7 && UseAttack != 7){
			EndAttack();
		}
		ani.speed = 1;
	}
}
