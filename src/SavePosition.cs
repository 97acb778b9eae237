/*
 * A checkpoint that stores its position as the respawn point the first time a collider whose tag
 * contains "Player" enters it.
 */
using UnityEngine;

public class SavePosition : MonoBehaviour
{
    private bool IsSave;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Contains("Player")&&!IsSave)
        {
            Library.SavePosition = transform.position;
            IsSave = true;
        }
    }
}
