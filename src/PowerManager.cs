/*
 * Holds player power between 0 and TotalPower and shows it as the bar's width and color. UsePower
 * deducts only when enough is left, PlusPower caps at TotalPower, and each change redraws the bar.
 * CloseMaxPower is a coroutine for others to start, with closeMaxPower available to hold its
 * handle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
public class PowerManager : MonoBehaviour {
	public int TotalPower = 1000;
	public int CurrentPower = 1000;
	public int[] SkillPower;
	Color defultColor, MaxColor;
	public Image powerbar;
	Controller ctl;
	SoundEffects sf;
	public Coroutine closeMaxPower;
	void Start () {
		defultColor = Library.HexColor("#FFB800FF");
		MaxColor = Library.HexColor("#00BFFFFF");
		powerbar = GameObject.Find("power").GetComponent<Image>();
		ctl = GetComponent<Controller>();
		sf = GameObject.Find("Sound Effects").GetComponent<SoundEffects>();
	}
	public bool UsePower(int Minus){
		// With 100 power and a cost of 150 this returns false and leaves power unchanged.
		if(CurrentPower >= Minus){
			CurrentPower -= Minus;
			UpdataUI();
			return true;
		}
		return false;
	}
	public void FxColorBar(bool check){
		if(check){
			powerbar.color = MaxColor;
		}else{
			powerbar.color = defultColor;
		}
	}
	public void PlusPower(int Plus){
		CurrentPower += Plus;
		if(CurrentPower > TotalPower){
			CurrentPower = TotalPower;
		}
		UpdataUI();
	}
	/// <summary>
	/// Ends the max power state after 30 s: normal material and damage, and skill 5 and 6 costs
	/// doubled back; the handle is cleared, as no boost runs.
	/// </summary>
	public IEnumerator CloseMaxPower(){
		yield return new WaitForSeconds(30);
		transform.GetChild(0).gameObject.SetActive(false);
		GetComponent<SpriteRenderer>().material = ctl.Mdefault;
		ctl.PlusDame = 1;
		FxColorBar(false);
		SkillPower[4] = SkillPower[4] * 2;
		SkillPower[5] = SkillPower[5] * 2;
		sf.PlaySound(0);
		closeMaxPower = null;
	}
	public void UpdataUI(){
		// 250 of 1000 sets the bar's x scale to 0.25.
		float _p = (float)CurrentPower / (float)TotalPower;
		powerbar.transform.localScale = new Vector2(_p, 1);
	}
}
