/*
 * Swaps a sprite to match ShowPopUpChoose.modePlay, once in Start and again on each ChooseMode
 * event, and unsubscribes on destroy. Modes 0 to 2 pick sprites 0 to 2, and any other value leaves
 * the sprite unchanged.
 */
using UnityEngine;

public class UpdateHinhAnhModePlay : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Sprite[] sprites;

    void Start()
    {
        LoadSprite();
        ShowPopUpChoose.ChooseMode += LoadSprite;
    }

    void OnDestroy()
    {
        ShowPopUpChoose.ChooseMode -= LoadSprite;
    }

    public void LoadSprite()
    {
        switch (ShowPopUpChoose.modePlay)
        {
            case 0:
                spriteRenderer.sprite = sprites[0];
                break;
            case 1:
                spriteRenderer.sprite = sprites[1];
                break;
            case 2:
                spriteRenderer.sprite = sprites[2];
                break;
        }

    }

}
