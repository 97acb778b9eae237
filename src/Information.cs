/*
 * Runs the in-level HUD. On start it applies the stored sound volume and shows the stored coin
 * total. It opens the pause menu on Escape while the player has lives left. UpdataCoins adds coins
 * to the saved total and redraws the counter.
 */
using UnityEngine;
using UnityEngine.UI;
public class Information : MonoBehaviour
{
    public Text TCoints;
    public GameObject PauseMenu, loseMenu, ctf;
    private HealthManager hm;
    // Use this for initialization
    void Start()
    {
        AudioListener.volume = Library.GetSound();
        hm = GameObject.Find("Player").GetComponent<HealthManager>();
        UpdataCoins(0);
    }

    // Update is called once per frame
    void Update()
    {
        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.Escape)&&Library.heart>0)
        {
            ctf.SetActive(false);
            // Freezing time pauses gameplay, and Menus.Resume or Exit sets it back to 1.
            Time.timeScale = 0;
            PauseMenu.SetActive(true);
        }
    }
    public void UpdataCoins(int Number)
    {
        Library.SetCoins(Number);
        // The total is padded to at least two digits, so 5 shows as "05".
        TCoints.text = string.Format("{0:00}",Library.GetCoins());
    }

}
