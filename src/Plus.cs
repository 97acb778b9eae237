/*
 * A pickup that, on contact with the player, adds PlusObj health or power or starts a max-power
 * boost, then destroys itself. The boost shows the player's first child, swaps in the full-power
 * material, sets the damage multiplier and starts PowerManager's CloseMaxPower countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class Plus : MonoBehaviour {

	public int PlusObj = 100;
	public bool PlusMP;
	public bool PlusHP;
    public bool PlusMaxPower;
	HealthManager hm;
	PowerManager pw;
	Controller ctl;
    public float PlusDame = 1.5f;
    public GameObject coins;
    GameObject player;
	SoundEffects sf;

	void Start () {
        player = GameObject.Find("Player");
		hm = player.GetComponent<HealthManager>();
		pw = player.GetComponent<PowerManager>();
		ctl = player.GetComponent<Controller>();
		sf = GameObject.Find("Sound Effects").GetComponent<SoundEffects>();
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.tag.Equals("Player")){
			// Only the first set flag among PlusHP, PlusMP and PlusMaxPower takes effect; with
			// none set, the pickup is just destroyed.
			if(PlusHP){
				hm.PlusHealth(PlusObj);
			}else if(PlusMP){
				pw.PlusPower(PlusObj);
            }else if(PlusMaxPower){

                // Stopping a running countdown lets a second pickup restart the timer rather than
                // run two at once.
                if (pw.closeMaxPower != null)
                    pw.StopCoroutine(pw.closeMaxPower);
                
                player.transform.GetChild(0).gameObject.SetActive(true);
                player.GetComponent<SpriteRenderer>().material = ctl.MFullPower;
                ctl.PlusDame = PlusDame;
                player.GetComponent<PowerManager>().FxColorBar(true);

                // Entries 4 and 5 are halved only when no boost is running, as the countdown doubles
                // them back once.
                if (pw.closeMaxPower == null)
                {
                    pw.SkillPower[4] = pw.SkillPower[4]/2;

                    pw.SkillPower[5] = pw.SkillPower[5]/2;
                }

                sf.PlaySound(0);

                // Storing the handle lets a later pickup find and stop this countdown.
                pw.closeMaxPower =  pw.StartCoroutine(pw.CloseMaxPower());

            }

            Destroy(this.gameObject);
        }
	}
}
