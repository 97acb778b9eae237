/*
 * Applies the current player skill's damage: it reads Controller.CurrentAttack, looks up that
 * skill's damage, reach and single-target flag, scales damage by PlusDame, and box-casts forward
 * to hit colliders tagged Enmitys or Bird.
 */
using UnityEngine;
public class DamesManager : MonoBehaviour {
	public GameObject Attack;
	Controller ctl;
	public int[] dames;
	public float[] distances;
	public bool[] single;
	public bool fixDirection;
	// Use this for initialization
	void Start () {
		ctl = GetComponent<Controller>();
	}
	public void HandleDames(){
		// Arrays are indexed by CurrentAttack minus one, so a skill must have started; damage 40
		// with PlusDame 1.5 gives 60, truncated by the int cast.
		int use = ctl.CurrentAttack - 1;
		bool _fixd = false;
		if(fixDirection && use == 6){
			_fixd = true;
		}
		handleAttackDame(distances[use], (int)(dames[use] * ctl.PlusDame), single[use], _fixd);
	}
	void handleAttackDame(float distance, int Minus, bool CastSingle=false, bool fixDirection=false){
		float _f = 0;
		float _y = 0.2f;
		Vector2 _b = Attack.transform.position;
		// Only skill 7 with fixDirection: distance 10 and collider width 1 give _f 4, so the cast
		// starts 4 units behind the player and is 10 tall.
		if(fixDirection){
			BoxCollider2D _c = GetComponent<BoxCollider2D>();
			_f = (distance / 2) - (_c.bounds.size.x);
			_b = new Vector2(transform.position.x - (_f * transform.localScale.x), transform.position.y);
			_y = 10;
		}
		RaycastHit2D[] hits = Physics2D.BoxCastAll(_b, new Vector2(1, _y), 0, Vector2.right * transform.localScale.x, distance);
		foreach(RaycastHit2D hit in hits){
			if(hit.collider.tag.Equals("Enmitys") || hit.collider.tag.Equals("Bird")){
				if(Minus != 0)
					hit.collider.GetComponent<EnmitysHealth>().MinusHealth(Minus, new Vector2(hit.point.x + (0.3f*transform.localScale.x), hit.point.y), false);
				// A single-target skill stops at the first tagged hit in BoxCastAll's order; zero
				// damage skips the health call but still counts as that hit.
				if(CastSingle){
					break;
				}
			}
		}
	}
}
