/*
 * Runs an enemy that patrols, pauses and turns at markers, and attacks the player when close.
 * Update recomputes Speed each frame from DefSpeed and facing, then zeroes it on the start marker,
 * when hit, or while pausing. With UseChase, spotting the player sets eh.Trase, and the enemy runs
 * toward the player until an end marker turns it back. HandleDame deals its damage to the player's
 * HealthManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Enmity1 : MonoBehaviour {
	Rigidbody2D rig;
	Animator ani;
	Transform Player;
	HealthManager hm;
	EnmitysHealth eh;
	public bool Delay_direction;
	private bool dldb;
	public float dld = 1;
	AudioSource audio;
	public int dame = 5;
	public Transform Right, Bottom;
	public LayerMask mask_pos, mask_player, mask_startpos, mask_endpos, mask_restartpos;
	/// <summary>
	/// Speeds are negative, so with localScale.x 1 the enemy moves left and flipping the scale
	/// reverses it.
	/// </summary>
	private float Speed = -7, DefSpeed = -7;
	public AudioClip[] Punchs;
	public bool UseChase;
	// Use this for initialization
	void Start () {
		rig = GetComponent<Rigidbody2D>();
		ani = GetComponent<Animator>();
		eh = GetComponent<EnmitysHealth>();
		audio = GetComponent<AudioSource>();
		GameObject tom = GameObject.Find("Player");
		Player = tom.transform;
		hm = tom.GetComponent<HealthManager>();
		rdSpeed();
	}
	void rdSpeed(){
		// Picks a patrol speed between -7 and -6.
		DefSpeed = Random.Range(-6f, -7f);
	}
	bool IsEndPos(){
		return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_pos);
	}
	bool IsPlayer(){
		return Physics2D.OverlapCircle(Right.position, 1.2f, mask_player);
	}
	bool IsEnd(){
		return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_endpos);
	}
	bool IsStart(){
		return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_startpos);
	}
	bool IsRestartPos(){
		return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_restartpos);
	}
	// Update is called once per frame
	void Update () {
		bool p = IsPlayer();
		// Once the player's health is 0 the enemy no longer sees the player.
		if(hm.currentHealth <= 0){
			p = false;
		}
		bool st = IsStart();
		// On a patrol marker while not chasing, dldb stops the turn coroutine from restarting each
		// frame; Delay_direction skips the pause entirely.
		if(IsEndPos() && !eh.Trase && !dldb){
			if(!Delay_direction){
				dldb = true;
				ani.SetBool("idlea", true);
				StartCoroutine(delay_turning());	
			}	
		}
		else if(eh.Trase){
			ani.SetBool("idlea", false);
			dldb = false;
			DefSpeed = Random.Range(-7f, -7.5f);
			// Speed uses the facing from before the flip below, so a turn toward the player moves
			// it from the next frame.
			Speed = DefSpeed * transform.localScale.x;
			if(!IsEnd()){
				float me = transform.position.x;
				float cp = Player.transform.position.x;
				float mp_cp = me - cp;
				if(mp_cp < 0 && Mathf.Abs(me - cp) > 0.1f){
					transform.localScale = new Vector2(-1, 1);
				}else{
					transform.localScale = new Vector2(1, 1);
				}
			}else{
				// At an end marker the chase stops and the enemy turns back; Delay_direction then
				// suppresses the pause-turn until a restart marker.
				transform.localScale = new Vector2(transform.localScale.x*-1, 1);
				eh.Trase = false;
				Delay_direction = true;
				DefSpeed = -5;
				Speed = DefSpeed * transform.localScale.x;
				ani.SetBool("Runing", false);
			}
		}
		if(!UseChase && IsEndPos() && eh.Trase){
			eh.Trase = false;
			ani.SetBool("Runing", false);
		}
		if(IsRestartPos() && Delay_direction){
			Delay_direction = false;
		}
		if(p && !eh.hit){
			Speed = 0;
			if(UseChase){
				eh.Trase = true;
			}
			ani.SetInteger("Attacks", 1);
		}else if((!p && eh.Trase) || eh.hit || (!p && !UseChase)){
			ani.SetInteger("Attacks", 0);
			if(!UseChase){
				DefSpeed = -5;
				Speed = transform.localScale.x * DefSpeed;
			}
		}
		if(st || eh.hit || dldb){
			Speed = 0;
		}
		if(eh.Trase){
			ani.SetBool("Runing", !p);
		}
		rig.velocity = new Vector2(Speed, rig.velocity.y);
	}
	IEnumerator delay_turning(){
		// Turns only if no chase started during the wait.
		yield return new WaitForSeconds(dld);
		if(!eh.Trase){
			transform.localScale = new Vector2(transform.localScale.x*-1, 1);
			Speed = DefSpeed * transform.localScale.x;
			dldb = false;
			ani.SetBool("idlea", false);
		}
	}
	public void HandleDame(){
		// Knockback direction is minus the enemy's scale, so an enemy with scale 1 pushes the
		// player left.
		hm.MinusHealth(dame, -transform.localScale.x, new Vector2(0,0));
		audio.clip = Punchs[Random.Range(0, Punchs.Length)];
		audio.Play();
	}
}
