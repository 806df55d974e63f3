/*
 * Picks the canvas scaling mode once in Awake from the main camera's aspect ratio (width divided
 * by height).
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class CheckRatioCanvas : MonoBehaviour
{
    public RectTransform rootUI;
    public CanvasScaler scaler;
    private void Awake()
    {
        CheckScalerOnEditor();
    }

    private void CheckScalerOnEditor()
    {
        Debug.Log("Scaler Canvas On Editor");
        // An aspect from 0.5 up to, but not including, 0.5625 matches width. For example, 9:18
        // gives 0.5.
        if (Camera.main.aspect >= 0.5f && Camera.main.aspect < 0.5625f)
        {
            scaler.matchWidthOrHeight = 0;
        }
        else if (Camera.main.aspect >= 0.46f && Camera.main.aspect < 0.5f)
        {
            scaler.matchWidthOrHeight = 0;
            if (rootUI != null)
                rootUI.offsetMax = new Vector2(0, -80);
        }
        else
        {
            // Every other aspect, including 0.5625 and above or below 0.46, matches height.
            scaler.matchWidthOrHeight = 1;
        }
    }
}
