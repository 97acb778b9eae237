/*
 * Handles pause and game-over menu buttons: resume, sound toggle, restart and exit to the main
 * scene. The sound setting is stored through Library and applied to AudioListener.volume.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menus : MonoBehaviour
{
    public GameObject ctf;
    public Text Tsound;
    // Use this for initialization
    void Start () {
        GetSound();
	}

    public void Resume()
    {
        ctf.SetActive(true);
        Time.timeScale = 1;
        // The menu hides itself and shows the on-screen controls again, undoing what Information
        // did when pausing.
        gameObject.SetActive(false);
    }

    public void SetSound()
    {
        MySound(1);
    }

    void GetSound()
    {
        // Passing 0 applies the stored setting without changing it. A stored 0 stays off, and any
        // other value is saved as 1 and turned on.
        MySound(0);
    }
  
    public void MySound(int set)
    {
        // Passing 1 toggles the setting: a stored 1 becomes 0 and off, and a stored 0 becomes 1
        // and on.
        if (Library.GetSound()==set)
        {
            Library.SetSound(0);
            if (Tsound!=null)
            {
                Tsound.text = "Sound : OFF";
            }
            AudioListener.volume = 0;
        }
        else
        {
            Library.SetSound(1);
            if (Tsound != null)
            {
                Tsound.text = "Sound : ON";
            }
            AudioListener.volume = 1;
        }
    }

    public void Restart()
    {
        // Time and lives are reset before reloading the current scene.
        Time.timeScale = 1;
        Library.heart = 3;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void Exit()
    {
        // Time is reset because these buttons are pressed while the game is frozen.
        Time.timeScale = 1;
        Library.heart = 3;
        SceneManager.LoadScene("Main Scene");
    }

    }
