// Stand-in for the Book Page Curl asset: a book of papers (each with the object on its front) and
// AutoFlip, which turns its book's pages one at a time. CurrentPaper is the paper shown, from 0 to
// the last; a flip past either end does nothing. Turning draws nothing here.
using System;
using UnityEngine;

[Serializable]
public class Paper
{
    public GameObject Front;
}

public class Book : MonoBehaviour
{
    public Paper[] papers = new Paper[0];
    public int CurrentPaper;
}

public class AutoFlip : MonoBehaviour
{
    public Book ControledBook;
    public float PageFlipTime = 1f;

    public void FlipRightPage()
    {
        if (ControledBook.CurrentPaper < ControledBook.papers.Length - 1) ControledBook.CurrentPaper++;
    }

    public void FlipLeftPage()
    {
        if (ControledBook.CurrentPaper > 0) ControledBook.CurrentPaper--;
    }
}
