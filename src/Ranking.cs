/*
 * Fills one leaderboard row from the endless-mode top ranking. SetItemData takes an index and
 * hides the row if that entry is null. Otherwise it sets the name, flag, score, medal or rank
 * number and highlight frame, and wires a click that opens the profile at the same index. The
 * avatar comes from CacheAvatarManager's cache if present or is requested for download, and Update
 * polls the cache each frame until that id's image appears.
 */
using Elite;
using PathologicalGames;
using ZenveZa;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Ranking : MonoBehaviour
{
    public Text id;
    public Text score;
    public Image Co, avatar;
    public Text txtRanking;
    public Image[] ImgRanking;
    public GameObject Khung;
    public Button btnShowInfo;
    private bool isLoaded;
    /// <summary>
    /// -1 means no entry has been assigned yet.
    /// </summary>
    private int mItemDataIndex = -1;
    string idFB = string.Empty;

    public IDCountryData iDCountryData;

    public void SetItemData(int itemIndex)
    {
        mItemDataIndex = itemIndex;
        // SetItemData can run again on the same row. Without this clear, listeners would stack,
        // and one click would open every earlier profile too.
        btnShowInfo.onClick.RemoveAllListeners();

        // itemIndex must be inside topRanking. A null entry hides the row and skips the rest.
        var mPlayerData = DataLeaderboardSrc.leaderboardEndlessData.topRanking[mItemDataIndex];
        if (mPlayerData == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);

        btnShowInfo.onClick.AddListener(() =>
        {
            SgkSingleton<ShowRankingEndLess>.Instance.ShowProfile(mItemDataIndex);
        });

        id.text = mPlayerData.name;
        // The country code is lower-cased before the lookup. An unknown code yields a null sprite.
        Co.sprite = GetSpriteCountry(mPlayerData.country.ToLower());     
        if (score != null)
        {
            score.text = ScriptLocalization.endgame_score + ":" + mPlayerData.endless.ToString();
        }
        ShowAvatar(mPlayerData.facebookId);
        // Ranks 1 to 3 use a medal image instead of the number text; rank 2, for example, enables
        // ImgRanking[1].
        if (mPlayerData.ranking > 3)
        {
            txtRanking.text = mPlayerData.ranking.ToString();
            for (int i = 0; i < 3; i++)
            {
                ImgRanking[i].enabled = false;
            }
        }
        else
        {
            txtRanking.text = string.Empty;
            for (int i = 0; i < 3; i++)
            {
                // Exactly one medal is enabled: rank 1 enables index 0, rank 3 enables index 2.
                ImgRanking[i].enabled = i == mPlayerData.ranking - 1;
            }
        }
        idFB = mPlayerData.facebookId;
        // This arms the Update poll. A download started by ShowAvatar above lands in the cache
        // later, and the poll swaps it in.
        isLoaded = true;

        // The highlight frame shows only on the row whose code equals the local player's cached
        // code.
        if (OnlineCache.Code == mPlayerData.code)
        {
            Khung.SetActive(true);
        }
        else
            Khung.SetActive(false);
    }

    public void Update()
    {
        // It stops after the first hit, and also when the row has no avatar id.
        if (isLoaded && !string.IsNullOrEmpty(idFB) && CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey(idFB))
        {
            avatar.sprite = CacheAvatarManager.Instance.dictImageDownloaded[idFB];
            isLoaded = false;
        }
    }

    public Sprite GetSpriteCountry(string nameCountry)
    {
        iDCountryData.CheckLoad();
        if (iDCountryData.Sprites.ContainsKey(nameCountry))
        {
            return iDCountryData.Sprites[nameCountry];
        }
        return null;
    }

    public void ShowAvatar(string ID)
    {
        if (!string.IsNullOrEmpty(ID))
        {
            if (CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey(ID))
            {
                avatar.sprite = CacheAvatarManager.Instance.dictImageDownloaded[ID];
            }
            else
            {
                // Requests a 135 by 135 picture keyed by the id. The row keeps its old sprite
                // until the image is cached.
                CacheAvatarManager.Instance.DownloadImageFormUrl("https://graph.facebook.com/" + ID + "/picture?type=small&width=135&height=135", ID);
            }
        }
        else
            avatar.sprite = CacheAvatarManager.Instance.defaultAvatar;
    }
}
