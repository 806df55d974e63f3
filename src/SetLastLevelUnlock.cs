/*
 * Marks the highest unlocked level on a level map. Each child is a level node whose children 3 and
 * 4 are highlights and child 1 is a lock cover; all highlights are hidden, then the highest
 * level's highlights are shown and its cover hidden, and the lines are redrawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetLastLevelUnlock : MonoBehaviour
{
    public LinesController linesController;

    public List<Transform> mylist = new List<Transform>();
    public List<Transform> mylistUnlock = new List<Transform>();
    public List<Transform> mylist2 = new List<Transform>();
    // Start is called before the first frame update
    void Start()
    {
       
        SetPosLastUnlock();
        
    }

    public void SetPosLastUnlock()
    {
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            // Each level node needs at least five children in this order, or GetChild throws.
            Transform highlight = transform.GetChild(i).GetChild(3);
            Transform lockCover = transform.GetChild(i).GetChild(1);
            Transform secondHighlight = transform.GetChild(i).GetChild(4);
            mylist.Add(highlight);
            mylistUnlock.Add(lockCover);
            mylist2.Add(secondHighlight);
        }

        for (int n = 0; n < mylist.Count; n++)
        {
            mylist[n].gameObject.SetActive(false);
            mylist2[n].gameObject.SetActive(false);
        }
        for (int n = 0; n < mylist.Count; n++)
        {
            // LevelHighest is 1-based: a value of 3 selects index 2, so it must lie between 1 and
            // the number of children.
            mylist[LevelsMap._instance.LevelHighest - 1].gameObject.SetActive(true);
            mylist2[LevelsMap._instance.LevelHighest - 1].gameObject.SetActive(true);
        }
        for (int n = 0; n < mylistUnlock.Count; n++)
        {
            mylistUnlock[LevelsMap._instance.LevelHighest - 1].gameObject.SetActive(false);
        }

        linesController.UpdateLines();
    }
}
