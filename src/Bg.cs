/*
 * A singleton that swaps the scene background by hiding BG1 and showing BG2 when ChangeBackGround
 * is called.
 */
using UnityEngine;
using ZenveZa;
using Sirenix.OdinInspector;

public class Bg : SgkSingleton<Bg>
{
    public GameObject BG1, BG2;

    public void ChangeBackGround()
    {
        if (BG1 && BG2 != null)
        {
            BG1.SetActive(false);
            BG2.SetActive(true);
        }
    }
}
