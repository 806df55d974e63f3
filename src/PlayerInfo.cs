/*
 * Fills a profile panel with upgrade levels, the highest level and star count per difficulty, the
 * aircraft unlock state and the Facebook avatar. OnEnable refreshes the panel, subscribes
 * LoginFBSuccess to the social manager's login event and also calls it once directly, so a login
 * that already happened is handled too. The first login it sees sets a PlayerPrefs flag, adds
 * stars and sends two Graph API requests: one for the profile, which updates OnlineCache,
 * ProfileRanking and the server, and one for the friend ids. LoadAvatar uses a cached sprite or
 * starts a download, and Update polls the cache until the downloaded sprite appears.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase.Analytics;
using Facebook.Unity;
using ZenveZa;
using JsonFx.Json;
using Squadron1943.Network;
using Elite.Data;

public class PlayerInfo : MonoBehaviour
{
    public Image avartarInProfile;
    public Button btnLoginfb;
    public Text dmg, fuel, item, drone, skill;
    /// <summary>
    /// One object per selectable player; only the one at ShowPopUpChoose.curPlayer stays active.
    /// </summary>
    public GameObject[] playerCurChoosse;
    /// <summary>
    /// Indexed by AirCraftKind cast from the array index, so the order here must match the enum
    /// order.
    /// </summary>
    public GameObject[] listPlane;
    public Text txtLevel;
    public Text txtMedal;

    /// <summary>
    /// PlayerPrefs key holding 1 once the first-login reward and Graph requests have run, 0 or
    /// missing before that.
    /// </summary>
    const string CheckLoginfb = "CheckLoginfb";
    /// <summary>
    /// Only ever set to true, so Update assigns the downloaded avatar at most once for this
    /// component.
    /// </summary>
    bool isLoaded;


    #region DisplayUpgrade
    void SetDataUpgradePlayer()
    {
        for (int i = 0; i < playerCurChoosse.Length; i++)
        {
            playerCurChoosse[i].SetActive(i == ShowPopUpChoose.curPlayer);
        }
        dmg.text = I2.Loc.ScriptLocalization.upgrade_title_DMG + ": " + UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage).ToString();
        fuel.text = I2.Loc.ScriptLocalization.upgrade_title_FUEL + ": " + UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Fuel).ToString();
        item.text = I2.Loc.ScriptLocalization.upgrade_title_ITEM + ": " + UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Item).ToString();
        drone.text = I2.Loc.ScriptLocalization.upgrade_title_DRONE + ": " + UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Wingman).ToString();
        skill.text = I2.Loc.ScriptLocalization.upgrade_title_SKILL + ": " + UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Skill).ToString();
        // Shows the normal, hard and crazy values in that order, e.g. "Level: 12,5,0".
        txtLevel.text = I2.Loc.ScriptLocalization.name_level + ": " + ClientDataCache.LevelHighestNormalMode.ToString()
          + "," + ClientDataCache.LevelHighestHardMode.ToString()
         + "," + ClientDataCache.LevelHighestCrazyMode.ToString();
        txtMedal.text = I2.Loc.ScriptLocalization.upgrade_title_medal + ": " + ClientDataCache.NumberStarNormal.ToString()
            + "," + ClientDataCache.NumberStarHard.ToString()
            + "," + ClientDataCache.NumberStarCrazy.ToString();
        for (int i = 0; i < listPlane.Length; i++)
        {
            // Entries are only deactivated here, never reactivated, so a plane hidden once stays
            // hidden while this object lives.
            if (EliteNewSingleton<AirCraftHandler>.Instance.GetAirCraft((AirCraftKind)i).isUnlocked)
            {
                listPlane[i].SetActive(false);
            }
        }
    }
    #endregion

    private void OnEnable()
    {
        SetDataUpgradePlayer();
        // A stored flag of 1 means an earlier login already filled OnlineCache.FacebookId, so the
        // avatars can load without waiting for a new login.
        if (PlayerPrefs.GetInt(CheckLoginfb,0) == 1)
        {
            LoadAvatar();
            ProfileRanking.Instance.LoadAvatar(OnlineCache.FacebookId);
        }
        // Removed again in OnDisable, so re-enabling the panel never leaves two copies of the
        // handler.
        SocialManager.Instance.OnFacebookLoginSuccessed += LoginFBSuccess;
        LoginFBSuccess();
    }

    void OnDisable()
    {
        SocialManager.Instance.OnFacebookLoginSuccessed -= LoginFBSuccess;
    }

    void LoginFBSuccess()
    {
        if (SocialManager.Instance.IsLoginFB())
        {
            btnLoginfb.gameObject.SetActive(false);
            // The flag makes the star grant and both Graph requests run once per install; later
            // logins only hide the button.
            if (PlayerPrefs.GetInt(CheckLoginfb, 0) == 0)
            {
                PlayerPrefs.SetInt(CheckLoginfb, 1);
                PersistentSingleton<GameUnit>.Instance.AddStar(1000);
                // The callback reads the name and id from the raw JSON, refreshes the ranking
                // panel and both avatars, and then sends the player update followed by the
                // Facebook connect message.
                FB.API("/me?fields=name,picture.width(135).height(135).type(normal)", HttpMethod.GET, delegate (IGraphResult result) {
                    FBUser tempResponse = JsonReader.Deserialize<FBUser>(result.RawResult);
                    var aToken = AccessToken.CurrentAccessToken;
                    OnlineCache.Name = tempResponse.name;
                    OnlineCache.FacebookId = tempResponse.id;
                    ProfileRanking.Instance.ChangeName();
                    LoadAvatar();
                    ProfileRanking.Instance.LoadAvatar(OnlineCache.FacebookId);
                    Debug.LogWarning("lOGIN FB SUCCESS");
                    new CSUpdatePlayer(Squadron1943.Network.Player.GetCurPlayer()).Send();
                    new CSFacebookConnect(aToken.TokenString, aToken.UserId, tempResponse.name).Send();
                });

                FB.API("/me?fields=friends", HttpMethod.GET, delegate (IGraphResult result) {
                    FBUser tempResponse = JsonReader.Deserialize<FBUser>(result.RawResult);
                    // Sends nothing when the list is empty; otherwise the ids are packed into a
                    // JSON array such as ["a","b"].
                    if (tempResponse.friends.data.Count > 0)
                    {
                        JSONObject friendIds = ExJSONExtensions.ToJsonObject("[]");
                        for (int i = 0; i < tempResponse.friends.data.Count; i++)
                        {
                            friendIds.AddItem(tempResponse.friends.data[i].id);
                        }
                        Debug.Log("data friends : " + friendIds.ToJson());
                        new CSFacebookFriends(friendIds.ToJson()).Send();
                    }
                });
            }
        }
    }

    public void Update()
    {
        // Picks up an avatar whose download LoadAvatar started, as soon as the cache holds it
        // under the current Facebook id.
        if (CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey(OnlineCache.FacebookId) && isLoaded == false && OnlineCache.FacebookId.Length > 0)
        {
            avartarInProfile.sprite = CacheAvatarManager.Instance.dictImageDownloaded[OnlineCache.FacebookId];
            isLoaded = true;
        }
    }

    void LoadAvatar()
    {
        // With no Facebook id the default avatar is shown; otherwise a cached sprite is used or a
        // download keyed by that id is started.
        if (!string.IsNullOrEmpty(OnlineCache.FacebookId))
        {
            if (CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey(OnlineCache.FacebookId))
            {
                avartarInProfile.sprite = CacheAvatarManager.Instance.dictImageDownloaded[OnlineCache.FacebookId];
            }
            else
            {
                CacheAvatarManager.Instance.DownloadImageFormUrl("https://graph.facebook.com/" + OnlineCache.FacebookId + "/picture?type=small&width=135&height=135", OnlineCache.FacebookId);
            }
        }
        else
        {
            avartarInProfile.sprite = CacheAvatarManager.Instance.defaultAvatar;
        }
    }
    public void ButtonLoginFb()
    {
        SocialManager.Instance.FBLogIn();
        SoundBase.instance.PlayOne(SoundBase.instance.Click, 1f);
    }
}
