/*
 * Holds the shared sprites for the achievement bars and orders the bars each time the panel is
 * enabled. OnEnable sets up every bar, which computes its onTop flag. It then moves the bars under
 * contentT, completed ones first, and OnDisable parks them under hideContentT. Each enable
 * therefore rebuilds the order from current progress.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    #region Member Variables ---------------------------------------------------

    public static AchievementManager instance;
    public Transform contentT;
    public Transform hideContentT;
    public Sprite iconGem;
    public Sprite iconStar;
    public Sprite iconAComplete;
    public Sprite iconAUnComplete;
    public List<AchievementBar> listABar;

    #endregion

    #region Unity Callbacks ----------------------------------------------------
    private void Awake()
    {
        // The first instance wins; later ones do not replace it.
        if (instance == null)
        {
            instance = GetComponent<AchievementManager>();
        }
    }
    private void OnDestroy()
    {
        // Clears the reference only if it points to this object, so a duplicate's destruction
        // leaves it intact.
        if (instance == this)
            instance = null;
    }
    private void OnEnable()
    {
        foreach(var c in listABar)
        {
            c.SetupFirstTime();
        }
        // Must follow the setup loop, because sorting relies on the onTop values it computes.
        GetStackBarAchivements();
    }
    private void OnDisable()
    {
        foreach(var a in listABar)
        {
            // Removing the bars here means the next enable appends them again in a fresh order.
            a.transform.SetParent(hideContentT);
        }
    }
    #endregion

    #region PrivateMethods -----------------------------------------------------

    private void GetStackBarAchivements()
    {
            StartCoroutine(SetParentBar());
    }

    private IEnumerator SetParentBar()
    {
        var listBarComplete = listABar.Where(x => x.onTop.Equals(true)).ToList();
        var listBarUnComplete = listABar.Where(x => x.onTop.Equals(false)).ToList();

        foreach(var b in listBarComplete)
        {
            // SetParent appends each bar as the last child, so bars added earlier appear first.
            // Scale is reset because SetParent keeps world scale.
            b.transform.SetParent(contentT);
            b.transform.localScale = Vector3.one;
        }

        // Waits one frame before adding the incomplete bars after the completed ones.
        yield return null;

        foreach(var c in listBarUnComplete)
        {
            c.transform.SetParent(contentT);
            c.transform.localScale = Vector3.one;
        }
    }
    public void PlaySound()
    {
        SoundBase._instance.PlayOne(SoundBase.instance.Click);
    }
    #endregion
}
