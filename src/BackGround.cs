/*
 * Scrolls the shared material's main texture along y, using Mathf.Repeat to keep the offset in the
 * range 0 to 1. Every frame it also sets the renderer's material texture to tex[index]. The static
 * index is reset to 0 in Start.
 */
using UnityEngine;

public class BackGround : MonoBehaviour
{
    public float scrollSpeed;
    private Vector2 savedOffset;
    private Renderer myRenderer;
   
    public  Texture[] tex;
    public static int index;

    void Start()
    {
        index = 0;
        myRenderer = GetComponent<Renderer>();
        savedOffset = myRenderer.sharedMaterial.GetTextureOffset("_MainTex");
    }

    void Update()
    {
        float y = Mathf.Repeat(Time.time * scrollSpeed, 1);
        Vector2 offset = new Vector2(savedOffset.x, y);
        myRenderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
        myRenderer.material.mainTexture = tex[index];
    }

    void OnDisable()
    {
    }
}
