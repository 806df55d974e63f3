/*
 * Sets a player bullet's sprite on Awake. The sprite comes from a sprite data asset and is picked
 * by the chosen aircraft, this bullet's name and the bullet-damage upgrade rank; nothing is set in
 * the Demo scene.
 */
using Elite.Data;
using ZenveZa;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeSpriteBulletPlayer : MonoBehaviour
{
    [SerializeField]
    private string nameBullet;

    [Header("Load Sprite Auto")]
    public BulletPlayerSpritesData spritesData;

    private void Awake()
    {
        if (SceneManager.GetActiveScene().name == "Demo") return;
        spritesData.CheckLoad();
        Bullet();
    }
    public Sprite GetSpriteBullet(string nameplane, string namebullet, int level)
    {
        // For example, plane "F100", bullet "base" and level 2 give the key "bullet_F100_base_2".
        string SpriteName = "bullet_" + nameplane + "_" + namebullet + "_" + level;
        // CheckLoad builds the name-to-sprite dictionary before the lookup.
        spritesData.CheckLoad();
        if (spritesData.Sprites.ContainsKey(SpriteName))
        {
            return spritesData.Sprites[SpriteName];
        }
        // A missing name returns null, which clears the renderer's sprite.
        return null;
    }

    private void Bullet()
    {
        UpgradePlayer UpBullet = new UpgradePlayer(UpgradeKind.BulletDamage);
        string nameplane = AirCraftHandler.GetChoosingAirCraftOnGamePlay().ToString();
        int level = UpBullet.upgradePlayerIndex.rank;
        GetComponent<SpriteRenderer>().sprite = GetSpriteBullet(nameplane, nameBullet, level);
    }
}
