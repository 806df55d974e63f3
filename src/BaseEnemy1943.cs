/*
 * Subtracts damage from currentHP. At zero or below, the enemy dies, credited to the player, and
 * an explosion sound plays; otherwise a hit sound plays. Outside the scene named "Choithu", each
 * kill also adds one to UIManager's numberEnemy.
 */
using ZenveZa;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BaseEnemy1943 : BaseEnemy
{
    public override void OnTakeDamage(int damage)
    {
        currentHP -= damage;
 
        if (currentHP <= 0)
        {
            Die(EnemyKilledBy.Player);
            if (SceneManager.GetActiveScene().name != "Choithu")
            {
                SgkSingleton<UIManager>.Instance.numberEnemy++;
            }
            SoundBase._instance.PlayOne(SoundBase._instance.Explose, 0.2f);
        }
        else
        {
                SoundBase._instance.PlayOne(SoundBase._instance.vacham, 0.2f);
        }
    }
}
