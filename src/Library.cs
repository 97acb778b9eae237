/*
 * Holds static game state and PlayerPrefs helpers. Static fields keep the respawn point and the
 * remaining lives across scenes. The methods read and write coins, sound, selected character,
 * unlocked level, per-level stars and owned characters, saving after each write.
 */
using UnityEngine;

public class Library : MonoBehaviour
{
    public static Vector3 SavePosition;
    private static int totalLevel = 10;
    public static int heart = 3;
    public static Color HexColor(string color)
    {
        Color mycolor = Color.white;
        ColorUtility.TryParseHtmlString(color, out mycolor);
        return mycolor;

    }
    public static void SetCoins(int newCoins)
    {
        // Adds newCoins to the stored total rather than replacing it, so a negative value spends
        // coins.
        PlayerPrefs.SetInt("Coins",GetCoins()+newCoins);
        PlayerPrefs.Save();
    }

    public static int GetCoins()
    {
        // This default is what a player with no saved Coins key starts with.
        return PlayerPrefs.GetInt("Coins",777777777);
    }

    public static void SetSound(int set)
    {
            PlayerPrefs.SetInt("Sound",set);
            PlayerPrefs.Save();      
    }

    public static int GetSound()
    {
        return PlayerPrefs.GetInt("Sound",1);
    }


    public static int GetCharacter()
    {
        return PlayerPrefs.GetInt("Character",0);
    }

    public static void SetCharacter(int index)
    {
        PlayerPrefs.SetInt("Character",index);
        PlayerPrefs.Save();
    }
 
    public static int GetLevel()
    {
        return PlayerPrefs.GetInt("level", 1);
    }

    public static void SetLevel(int level)
    {
        // Values above totalLevel (10) are ignored, so the unlock never passes the last level.
        if (level <= totalLevel)
        {
            PlayerPrefs.SetInt("level", level);
            PlayerPrefs.Save();
        }
    }
    public static int GetStar(int level)
    {
        // The key is just the level number, for example "3".
        return PlayerPrefs.GetInt(level.ToString(), 0);
    }

    public static void SetStar(int level,int star)
    {
        PlayerPrefs.SetInt(level.ToString(),star);
        PlayerPrefs.Save();
    }
    //To Shop
    public static int Getowned(int index)
    {
        // Ownership keys append the index, such as "Character2", and are separate from the plain
        // "Character" key that stores the selected index.
        return PlayerPrefs.GetInt("Character" + index, 0);
    }

    public static void Setowned(int index)
    {
        PlayerPrefs.SetInt("Character" + index, 1);
        PlayerPrefs.Save();
    }
 

    /// <summary>
    /// Example: with 1 life left, heart becomes 0 and the player object is destroyed. With 3 lives
    /// left, it becomes 2 and the player moves to SavePosition.
    /// </summary>
    public static void RevivalPlayer(GameObject player)
    {
        heart--;
        if (heart>0)
        {
            player.transform.position = SavePosition;
        }
        else
        {
            heart = 0;
            Destroy(player);
        }
    }
}
