/*
 * A wingman bullet that sets its power and sprite in Start. In the Demo scene it uses power 50 and
 * the first basic sprite. Elsewhere, power is the wingman upgrade's bullet number scaled by the
 * chosen aircraft's wingman damage over aircraft 0's, and the sprite comes from per-aircraft
 * arrays by upgrade rank. An Item-tagged hit calls Explosion.
 */
using Elite.Data;
using ZenveZa;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UBH_PlayerBulletWingman : SgkBullet
{
    public Sprite[] spriteBulletBasic,  spriteBulletF4F, spriteBulletF6F, spriteBulletF100, spriteBulletXP55;
    private const string DefaultNamePlane = "F38Lighting";
    private Transform thisTrans;
    private List<Sprite[]> spriteBulletLists;

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Demo")
        {
            power = 50;
            GetComponent<SpriteRenderer>().sprite = spriteBulletBasic[0];
        }
        else
        {
            UpgradePlayer upgradeWingman = new UpgradePlayer(UpgradeKind.Wingman);
            float baseWingmanDamage = AirCraftInfoSheet.Get(0).damageWingman;
            float chosenWingmanDamage = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).damageWingman;
            // Example: bullet number 3, chosen damage 40 and aircraft 0 damage 20 give 3 × 40 / 20
            // = 6.
            power = (UpgradeWingManSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Wingman)).bulletNumber) * chosenWingmanDamage / baseWingmanDamage;
            int planeIndex = (int)AirCraftHandler.GetChoosingAirCraftOnGamePlay();
            LoadSprite(planeIndex);
        }
        // Set after both branches so Explosion has a position in every scene.
        thisTrans = transform;
    }
    private void LoadSprite(int planeIndex)
    {
        // The list order maps aircraft index to array: 0 F4F, 1 F6F, 2 basic, 3 F100, 4 XP55. Each
        // array needs an entry for every rank that can occur.
        spriteBulletLists = new List<Sprite[]> { spriteBulletF4F, spriteBulletF6F, spriteBulletBasic, spriteBulletF100, spriteBulletXP55 };
        UpgradePlayer upgradeWingman = new UpgradePlayer(UpgradeKind.Wingman);
        int level = upgradeWingman.upgradePlayerIndex.rank;
        GetComponent<SpriteRenderer>().sprite = spriteBulletLists[planeIndex][level];
    }
    protected override void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag("Item"))
        {
            Explosion();
        }
    }
}
