/*
 * A tentacle hitbox. HandleDame arms it, and the next frame the player is inside its trigger takes
 * dame damage, once per arming. Dead tells the owning Enmity8 to adjust its position, then
 * destroys the tentacle.
 */
using UnityEngine;

public class ojbE8 : MonoBehaviour
{
    private bool IsDame;
    public int dame = 5;
    public Enmity8 minion;
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag.Equals("Player")&&IsDame)
        {
            // Disarming before applying damage keeps a continued overlap from hitting again until
            // HandleDame is called.
            IsDame = false;
            other.GetComponent<HealthManager>().MinusHealth(dame, transform.localScale.x, new Vector2(0,0),0);
        }
    }
    public void HandleDame()
    {
        IsDame = true;
    }

    public void  onDestroy()
    {
        Destroy(this.gameObject);
    }

    public void Dead()
    {
        if (minion != null)
        {
            minion.NewPos();
        }
        onDestroy();
    }

}
