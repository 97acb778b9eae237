/*
 * Keeps a set of slots filled. When any object in objs has been destroyed, it waits one second and
 * spawns a new copy of obj at this position into that slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class e14Plus : MonoBehaviour
{

    public GameObject[] objs;
    public GameObject obj;
    private bool IsCreate;
    private int CurrentCreate;
    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i] == null&&!IsCreate)
            {
                CurrentCreate = i;
                // StartCoroutine runs Create up to its first yield, so IsCreate is already true
                // for the rest of this loop. Only one slot is refilled per second.
                StartCoroutine(Create());
            }
        }
    }
    IEnumerator Create()
    {
        IsCreate = true;
        yield return new WaitForSeconds(1f);
        IsCreate = false;
        objs[CurrentCreate] = Instantiate(obj, transform.position, obj.transform.rotation) as GameObject;
    }
}
