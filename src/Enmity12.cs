/*
 * Toggles a skill's child objects and a bridge. Index 0 hides the children and the bridge; any
 * other index shows the bridge and reveals the children one by one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enmity12 : MonoBehaviour
{
    public GameObject skill;
    public GameObject bridge;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnAttack(int index)
    {
        if (index == 0)
        {
            StartCoroutine(Fire(false));
            bridge.SetActive(false);
        }
        else
        {
            StartCoroutine(Fire(true));
            bridge.SetActive(true);
        }
    }

    IEnumerator Fire(bool Set)
    {
        for (int i = 0; i < skill.transform.childCount; i++)
        {
            skill.transform.GetChild(i).gameObject.SetActive(Set);
            if (Set)
            {
                // Only showing is staggered. With 5 children the last appears about 0.08 s after
                // the first, while hiding happens within one frame.
                yield return new WaitForSeconds(0.02f);
            }
        }
    }
}
