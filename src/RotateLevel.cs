/*
 * On Start, plays "TopLVunlock" on one child Animator, chosen by the index read from PlayerPrefs
 * key DataPlayerPrefs.KEY_TOP.
 */
using System.Collections.Generic;
using UnityEngine;
using Elite.Data;

public class RotateLevel : MonoBehaviour
{
    private int LevelTop;
    public List<Transform> mylist = new List<Transform>();
    void Awake()
    {
        // GetInt returns 0 when the key is missing, selecting the first Animator.
        LevelTop = PlayerPrefs.GetInt(DataPlayerPrefs.KEY_TOP);
    }

    void Start()
    {

        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform child = transform.GetChild(i);
            mylist.Add(child);
           for (int n = 0; n < mylist.Count; n++)
            {
                Animator[] animators = GetComponentsInChildren<Animator>();
                animators[LevelTop].Play("TopLVunlock");
            }
        }
    }
}
