/*
 * Moves an object back and forth at a steady speed, either horizontally or vertically, and turns
 * it around whenever it touches a collider tagged CheckRayCang. When a player bullet hits it while
 * its enemy's HP is already zero or below, it spawns an explosion effect.
 */
using ZenveZa;
using UnityEngine;
using PathologicalGames;

public class MoveLeftRight : MonoBehaviour
{
    public BaseEnemy baseEnemy;
    public GameObject explosionPrefab;
    public bool isLeft; //false là trái ngược lại qua phải
    public bool isMoveHorizontal; //phải để di chuyển được theo chiều ngang
    [SerializeField] private float speed = 1;
    public Transform pointExplosion;
	void Update ()
    {
       if(isMoveHorizontal)
        {
            MoveHorizontal();
        }
        else
        {
            MoveVertical();
        }
    }

    private void MoveHorizontal()
    {
        // With isLeft false, horizontal movement goes left and vertical movement goes up.
        // Translate works in local space by default, so these directions follow the object's
        // rotation.
        if(!isLeft)
        {
            // Each frame moves speed × deltaTime units; speed 1 at 60 fps moves about 0.017 units.
            transform.Translate( Vector3.left * Time.deltaTime * speed);
        }
        else
        {
            transform.Translate( Vector3.right * Time.deltaTime * speed);
        }
    }

    private void MoveVertical()
    {
        if (!isLeft)
        {
            transform.Translate(Vector3.up * Time.deltaTime * speed);
        }
        else
        {
            transform.Translate(Vector3.down * Time.deltaTime * speed);
        }
    }

    public void Explosion()
    {
        // The explosion uses pointExplosion's position, so that point must be set whenever
        // explosionPrefab is.
        if (explosionPrefab != null)
        {
            ZenveZa.Fu.SpawnExplosion(explosionPrefab, pointExplosion.position, Quaternion.identity);
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "CheckRayCang")
        {
            isLeft = !isLeft;
        }
        if(other.tag == "PlayerBullet")
        {
            // HP is read at the moment of contact; the explosion only appears if it is already at
            // or below zero.
            if(baseEnemy.currentHP <= 0)
            {
                Explosion();
            }
        }
    }
}
