/*
 * Fills one leaderboard profile panel from entry stItem of DataLeaderboardSrc's endless
 * leaderboard each time the object is enabled. It shows the name, code, country flag and avatar.
 * It also shows level and medal values decoded from levelValue, plus the five upgrade values and
 * the chosen plane taken from the entry's JSON data. Plane icons are hidden according to the
 * digit-encoded listPlane. Avatars come from CacheAvatarManager, either from its cache or through
 * a download request.
 */
using UnityEngine;
using UnityEngine.UI;
using JsonFx.Json;
using Squadron1943.Network;

public class ProfileRankinkItem : MonoBehaviour 
{
	/// <summary>
	/// Index into topRanking, set from outside before the panel is enabled; OnEnable reads that
	/// entry.
	/// </summary>
	public static int stItem ;

	public Image avatar;

	public Text itemName;

	public Image itemCountry;

	public Text itemdmg;
	
	public Text itemfuel;
	
	public Text itemitem;
	
	public Text itemdrone;
	
	public Text itemskill;
    
    public Text txtID;
    
	public GameObject[ ] itemplayerCurChoosse ;

	public GameObject[] itemlistPlane;

    public  Text  txtLevel;
    public  Text  txtMedal;
    int leadDigit, planeDigit1, planeDigit2, planeDigit3, planeDigit4;


    public IDCountryData iDCountryData;

    /// <summary>
    /// CheckLoad runs before the lookup. The caller passes a lowercased country, so it matches only
    /// lowercase keys, and a country with no sprite gives null.
    /// </summary>
    public Sprite GetSpriteCountry(string nameCountry)
    {
        iDCountryData.CheckLoad();
        if (iDCountryData.Sprites.ContainsKey(nameCountry))
        {
            return iDCountryData.Sprites[nameCountry];
        }
        return null;
    }

	void OnEnable()
	{
        // All plane icons start visible and LoadListPlayerUse then hides some, so a reused panel
        // does not keep icons hidden from an earlier entry.
        for (int i = 0; i < itemlistPlane.Length; i++)
            itemlistPlane[i].SetActive(true);

        Squadron1943.Network.Leaderboard cur = DataLeaderboardSrc.leaderboardEndlessData;
        for (int r = 0; r < cur.topRanking.Count; r++)
        {
            PlayerProfileInfo playerInfo = JsonFx.Json.JsonReader.Deserialize<PlayerProfileInfo>(cur.topRanking[stItem].data);
            itemName.text = cur.topRanking[stItem].name;
            txtID.text = "ID: " + cur.topRanking[stItem].code;
            itemCountry.sprite = GetSpriteCountry(cur.topRanking[stItem].country.ToLower());
            LoadAvatar(cur.topRanking[stItem].facebookId);
            int[] levelValues = OnlineCache.LevelValueDecode(cur.topRanking[stItem].levelValue);
            // Slot 5 is capped at 60 for display; a decoded 75 is shown as 60.
            if(levelValues[5]>60){
                levelValues[5]=60;
            }
            // Even slots go to the level line and odd slots to the medal line, so decoded
            // [a,b,c,d,e,f] shows as a,c,e and b,d,f.
            this.txtLevel.text = I2.Loc.ScriptLocalization.name_level + ": " + levelValues[0] + "," + levelValues[2] + "," + levelValues[4];
            this.txtMedal.text = I2.Loc.ScriptLocalization.upgrade_title_medal + ": " + levelValues[1] + "," + levelValues[3] + "," + levelValues[5];

            itemdmg.text = I2.Loc.ScriptLocalization.upgrade_title_DMG + ": " + playerInfo.upgradeDam.ToString();
            itemfuel.text = I2.Loc.ScriptLocalization.upgrade_title_FUEL + ": " + playerInfo.upgradeFuel.ToString();
            itemitem.text = I2.Loc.ScriptLocalization.upgrade_title_ITEM + " : " + playerInfo.upgradeItem.ToString();
            itemdrone.text = I2.Loc.ScriptLocalization.upgrade_title_DRONE + ": " + playerInfo.upgradeDrone.ToString();
            itemskill.text = I2.Loc.ScriptLocalization.upgrade_title_SKILL + ": " + playerInfo.upgradeSkill.ToString();
            // Only the marker whose index equals playerCurChoosse stays active; an index outside
            // the array leaves every marker hidden.
            for (int i = 0; i < itemplayerCurChoosse.Length; i++)
            {
                if (i == playerInfo.playerCurChoosse)
                {
                    itemplayerCurChoosse[i].SetActive(true);
                }
                else
                {
                    itemplayerCurChoosse[i].SetActive(false);
                }

            }
            LoadListPlayerUse(playerInfo.listPlane);
        }
    }
	
	void LoadAvatar (string ID)
	{
		
		// A null or empty ID uses the default avatar, and a cached ID uses the stored sprite.
		// Otherwise a download is requested and the current sprite is left as it is for now.
		if (!string.IsNullOrEmpty (ID)) {
			if (CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey (ID)) {
				avatar.sprite = CacheAvatarManager.Instance.dictImageDownloaded [ID];
			} else {
				CacheAvatarManager.Instance.DownloadImageFormUrl ("https://graph.facebook.com/" + ID + "/picture?type=small&width=135&height=135", ID);
			}
		}	
		else {
			avatar.sprite = CacheAvatarManager.Instance.defaultAvatar;
		}
	}



	/// <summary>
	/// Treats planeFlags as a leading 1 followed by one flag digit per plane. Icon 0 is always
	/// hidden, and a digit of 1 hides its icon. Example: 11010 gives digits 1, 0, 1, 0, so icons 0,
	/// 1 and 3 are hidden.
	/// </summary>
	void  LoadListPlayerUse(int  planeFlags)
	{
		leadDigit = 1;
		// Peels off digits by subtracting the higher places. For example, 10110 leaves 110, giving
		// digits 0, 1, 1, 0, so icons 2 and 3 are hidden along with icon 0.
		planeDigit1 = (planeFlags-leadDigit*10000)/1000;
		planeDigit2 = (planeFlags-leadDigit*10000-planeDigit1*1000)/100;
		planeDigit3 = (planeFlags-leadDigit*10000-planeDigit1*1000-planeDigit2*100)/10;
		planeDigit4 = planeFlags-leadDigit*10000-planeDigit1*1000-planeDigit2*100-planeDigit3*10;   
        this.itemlistPlane[0].SetActive(false);
        // A digit of 0 leaves its icon as OnEnable set it, which is visible.
        if (planeDigit1 == 1)  this.itemlistPlane[1].SetActive(false);
        if (planeDigit2 == 1)  this.itemlistPlane[2].SetActive(false); 
        if (planeDigit3 == 1)  this.itemlistPlane[3].SetActive(false); 
        if (planeDigit4 == 1)  this.itemlistPlane[4].SetActive(false); 
	}
}
