/*
 * Moves a background down at speed through its Rigidbody2D, which is set every frame. Once it
 * passes below -groundHeight × saiso, it jumps back up.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class RepeatingBackground : MonoBehaviour
{
    public BoxCollider2D groundCollider;
    private float groundHeight;
    private Rigidbody2D rb2d;
    public float speed;
    private Transform thisTrans;
    public float saiso = 1.7f;

    void Awake()
    {
        groundHeight = groundCollider.size.y;
        thisTrans = transform;
    }

    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        rb2d.velocity = new Vector2(0, -speed);
        if (thisTrans.position.y < -groundHeight * saiso) //Nếu vị trí của Background nhỏ hơn thì thực hiện di chuyển hình nền   
        {
            RepositionBackground();
        }
    }

    private void RepositionBackground()
    {
        // Moves up by twice the threshold. For example, a collider height of 10 and saiso 1.7 wrap
        // the tile below y = -17 and lift it by 34.
        Vector2 offset = new Vector2(0, groundHeight * saiso * 2f);
        thisTrans.position = (Vector2)thisTrans.position + offset;
    }
}
