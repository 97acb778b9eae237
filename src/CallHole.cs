/*
 * Spawns the hole object at this object's position and rotation, and gives it this component's
 * scene name.
 */
using UnityEngine;

public class CallHole : MonoBehaviour
{
    public GameObject hole;
    public string scene;
    private hole hl;
	// Use this for initialization
	void Start () {
        hl = hole.GetComponent<hole>();
        hl.scene = scene;
	}
	
	public void InstanceHole()
    {
        Instantiate(hole, transform.position, transform.rotation);
    }
}
