/*
 * Sets the sprite of every dot under each transform in lines to match the highest level reached.
 * lines[k] is drawn with spriteDot[ShowPopUpChoose.modePlay] once that level is at least k+2, and
 * grey otherwise. UpdateLines reads the level from LevelsMap and passes it to DrawLines.
 */
using UnityEngine;
using Elite.Data;

public class LinesController : MonoBehaviour
{
    [SerializeField] private Transform[] lines;
    [SerializeField] private Sprite[] spriteDot;
    [SerializeField] private Sprite spriteDotGrey;
    private int levelMax = 20;

    public void UpdateLines()
    {
        DrawLines(LevelsMap._instance.LevelHighest);
    }

    /// <summary>
    /// At level 1 or below every line is grey, and at levelMax or above every line is coloured.
    /// Between those, level 5 colours lines[0] to lines[3] and greys lines[4] to lines[18], so
    /// lines needs at least levelMax - 1 entries. Every child must carry a SpriteRenderer.
    /// </summary>
    private void DrawLines(int currentLevel)
    {
        if (currentLevel <= 1)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                int n = lines[i].childCount;
                for (int j = 0; j < n; j++)
                {
                    lines[i].GetChild(j).GetComponent<SpriteRenderer>().sprite = spriteDotGrey;
                }
            }
            return;
        }

        if (currentLevel >= levelMax)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                int n = lines[i].childCount;
                for (int j = 0; j < n; j++)
                {
                    lines[i].GetChild(j).GetComponent<SpriteRenderer>().sprite = spriteDot[ShowPopUpChoose.modePlay];
                }
            }
            return;
        }

        for (int i = 2; i <= currentLevel; i++)
        {
            int n = lines[i - 2].childCount;
            for (int j = 0; j < n; j++)
            {
                lines[i - 2].GetChild(j).GetComponent<SpriteRenderer>().sprite = spriteDot[ShowPopUpChoose.modePlay];
            }
        }
        for (int i = currentLevel + 1; i <= levelMax; i++)
        {
            int n = lines[i - 2].childCount;
            for (int j = 0; j < n; j++)
            {
                lines[i - 2].GetChild(j).GetComponent<SpriteRenderer>().sprite = spriteDotGrey;
            }
        }

    }


}
