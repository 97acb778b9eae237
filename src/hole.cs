/*
 * A level-exit portal. When the player enters, it records stars equal to the remaining lives if
 * that beats the stored value and unlocks the next level. It then runs a loading sequence that
 * hides the controls, plays a load animation, shows loading text, resets lives to 3, shows a
 * loaded interstitial ad if there is one, and loads the configured scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class hole : MonoBehaviour
{
    public string scene;
    public GameObject Load, Tload;
    private GameObject ctf;
    private ADS admob;

    // Use this for initialization
    void Start()
    {
        Load = GameObject.Find("Load");
        Tload = GameObject.Find("Tload");
        ctf = GameObject.Find("Control Freark");
        admob = Camera.main.gameObject.GetComponent<ADS>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player"))
        {
            int currentLevel = Application.loadedLevel;
            // Example: on level 3 with 2 lives and 1 stored star, the record becomes 2. If the
            // unlocked level is 3, it becomes 4.
            int Star = Library.GetStar(currentLevel);
            // Stars are saved before loading starts, and the load sequence resets heart to 3.
            if (Star<Library.heart)
            {
                Library.SetStar(currentLevel,Library.heart);
            }
            int currentScene = currentLevel + 1;
            if (Library.GetLevel()<currentScene)
            {
                // Library.SetLevel ignores values above its level limit.
                Library.SetLevel(currentScene);
            }
            StartCoroutine(load());
        }
    }

    IEnumerator load()
    {
        ctf.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        Load.GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(1f);
        Tload.GetComponent<Text>().enabled = true;
        Library.heart = 3;
        if (admob.FullScreenAD != null)
        {
            if (admob.FullScreenAD.IsLoaded())
            {
                admob.FullScreenAD.Show();
                // A new ad is requested right after this one is shown, ready for the next level.
                // All branches load the same scene.
                admob.RequestInterstitial();
                SceneManager.LoadScene(scene);
            }
            else
            {
                SceneManager.LoadScene(scene);
            }
        }
        else
        {
            SceneManager.LoadScene(scene);
        }
    }
   
}
