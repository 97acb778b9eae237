/*
 * Destroys its own game object when DestroyThis is called.
 */
using UnityEngine;

public class other : MonoBehaviour
{
    public void DestroyThis()
    {
        Destroy(this.gameObject);
    }
}
