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
        // Demo uses a fixed power of 50 and the first basic sprite, without reading any save data.
        if (SceneManager.GetActiveScene().name == "Demo")
        {
            power = 50;
            GetComponent<SpriteRenderer>().sprite = spriteBulletBasic[0];
        }
        else
        {
            UpgradePlayer UpWingMan = new UpgradePlayer(UpgradeKind.Wingman);
            float AirCraftWingManDmg = AirCraftInfoSheet.Get(0).damageWingman;
            float AirCraftChoosingWingmanDmg = AirCraftInfoSheet.Get((int)AirCraftHandler.GetChoosingAirCraftOnGamePlay()).damageWingman;
            power = (UpgradeWingManSheet.Get(UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Wingman)).bulletNumber) * AirCraftChoosingWingmanDmg / AirCraftWingManDmg;
            int nameplane = (int)AirCraftHandler.GetChoosingAirCraftOnGamePlay();
            LoadSprite(nameplane);
        }
        thisTrans = transform;
    }
    private void LoadSprite(int st)
    {
        // The list order sets the mapping from plane index to sprite array: 0 to F4F, 1 to F6F, 2
        // to basic, 3 to F100, 4 to XP55.
        spriteBulletLists = new List<Sprite[]> { spriteBulletF4F, spriteBulletF6F, spriteBulletBasic, spriteBulletF100, spriteBulletXP55 };
        UpgradePlayer UpWingMan = new UpgradePlayer(UpgradeKind.Wingman);
        int level = UpWingMan.upgradePlayerIndex.rank;
        // The plane index and the rank must both lie inside the arrays, or indexing throws.
        GetComponent<SpriteRenderer>().sprite = spriteBulletLists[st][level];
    }
    protected override void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag("Item"))
        {
            Explosion();
        }
    }
}
