/*
 * A sprite data asset builds a name-to-sprite dictionary the first time it is used. A wingman
 * bullet uses it on Awake: power is the wingman upgrade's bullet number, scaled by the chosen
 * aircraft's wingman damage over aircraft 0's. The sprite is picked by aircraft name and upgrade
 * rank.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenveZa;
using UnityEngine.SceneManagement;
using Elite.Data;

[CreateAssetMenu(fileName = "BulletPlayerSpritesData", menuName = "GameData/BulletPlayerSpritesData")]
public class BulletPlayerSpritesData : ScriptableObject
{
    /// <summary>
    /// Unity does not serialize Dictionary fields, so this stays null until CheckLoad fills it from
    /// ListSprites.
    /// </summary>
    public Dictionary<string, Sprite> Sprites;
    public Sprite[] ListSprites;
    public void CheckLoad()
    {
        // The dictionary is built only once. If ListSprites is null it stays null and the next
        // call tries again.
        if (Sprites == null)
        {
            if (ListSprites != null)
            {
                Debug.Log("Init dictionary");
                Sprites = new Dictionary<string, Sprite>();
                for (int i = 0; i < ListSprites.Length; i++)
                {
                    // Sprites are keyed by asset name; when two share a name, the later one is
                    // kept.
                    Sprites[ListSprites[i].name] = ListSprites[i];
                }
            }
            else
            {
                Debug.Log("ListSprites is null");
            }
        }
    }
}
public class PlayerBulletWingman : SgkBullet
{
    private const string DefaultNamePlane = "F38Lighting";
    private Transform thisTrans;
    [Header("Load Sprite Auto")]
    public BulletPlayerSpritesData spritesData;
    protected override void Awake()
    {
        if (SceneManager.GetActiveScene().name != "Demo")
        {
            UpgradePlayer UpWingMan = new UpgradePlayer(UpgradeKind.Wingman);
            float AirCraftWingManDmg = AirCraftInfoSheet.Get(0).damageWingman;
            float AirCraftChoosingWingmanDmg = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).damageWingman;
            // Example: bullet number 4, chosen damage 30 and aircraft 0 damage 20 give 4 × 30 / 20
            // = 6.
            power = (UpgradeWingManSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Wingman)).bulletNumber) * AirCraftChoosingWingmanDmg / AirCraftWingManDmg;
            string nameplane = AirCraftHandler.GetChoosingAirCraftOnGamePlay().ToString();
            int level = UpWingMan.upgradePlayerIndex.rank;
            GetComponent<SpriteRenderer>().sprite = GetSpriteBullet(nameplane, level);
        }
        // Set outside the Demo check so Explosion has a position in every scene.
        thisTrans = transform;
    }
    public Sprite GetSpriteBullet(string nameplane, int level)
    {
        // For example, plane "F100" at level 2 looks up "bulletWingMan_F100_2".
        string SpriteName = "bulletWingMan_" + nameplane + "_" + level;
        spritesData.CheckLoad();
        if (spritesData.Sprites.ContainsKey(SpriteName))
        {
            return spritesData.Sprites[SpriteName];
        }
        // A name that is not found gives null, which clears the renderer's sprite.
        return null;
    }
    public override void Explosion()
    {
        if (gameObject.activeInHierarchy)
        {
            Fu.SpawnExplosion(explosionPrefab, thisTrans.position, Quaternion.identity);
            gameObject.SetActive(false);
        }
    }

    protected override void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag("Item"))
        {
            Explosion();
        }
    }
}
