/*
 * Fills one leaderboard row from DataLeaderboardSrc.leaderboardEndlessData at the given index. It
 * shows the score, name, country flag, decoded level and medal values, and a rank badge or number.
 * A frame is shown when the entry's code equals OnlineCache.Code. The avatar comes from the shared
 * CacheAvatarManager. If it isn't cached yet, a download starts and Update checks the cache each
 * frame until the sprite appears.
 */
using Squadron1943.Network;
using ZenveZa;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemRankingLocal : MonoBehaviour
{
	public Text txtName;

	public Text txtStar;

	public Image ImgCountry;

	public Image ImgAvatar;

	public Text txtLevel;

	public GameObject Khung;

	public Text txtHI;

	public Image[] ImgRanking;

	public Button btnShowInfo;

	public Text txtRanking;

	public IDCountryData iDCountryData;

	private bool isLoaded;

	private string idFB = string.Empty;

	private int mItemDataIndex = -1;

	public void SetItemData(int itemIndex)
	{
		this.mItemDataIndex = itemIndex;
		// Rows are recycled, so the old listener is removed before a new one is added; otherwise
		// one click would open several profiles.
		this.btnShowInfo.onClick.RemoveAllListeners();
		Player player = DataLeaderboardSrc.leaderboardEndlessData.topRanking[this.mItemDataIndex];
		if (player == null)
		{
			base.gameObject.SetActive(false);
			return;
		}
		base.gameObject.SetActive(true);
		this.btnShowInfo.onClick.AddListener(delegate
		{
			SgkSingleton<ShowRankingEndLess>.Instance.ShowProfile(this.mItemDataIndex);
		});
		this.txtHI.text = "Total Hi-Score: " + player.score.ToString();
		this.txtName.text = player.name;
		this.ImgCountry.sprite = this.GetSpriteCountry(player.country.ToLower());
		int[] levelsAndMedals = OnlineCache.LevelValueDecode(player.levelValue);
		// The decoded values alternate: slots 0, 2 and 4 are shown as levels, and slots 1, 3 and 5
		// as medals.
		this.txtLevel.text = $"Level: {levelsAndMedals[0]},{levelsAndMedals[2]},{levelsAndMedals[4]}";
		if (levelsAndMedals[5] > 60)
		{
			levelsAndMedals[5] = 60;
		}
		this.txtStar.text = $"Medal:{levelsAndMedals[1]},{levelsAndMedals[3]},{levelsAndMedals[5]}";
		this.ShowAvatar(player.facebookId);
		// Ranks 1 to 3 show one badge instead of text, so rank 2 turns on only ImgRanking[1]. Rank
		// 4 and above hides all three badges and prints the number.
		if (player.ranking > 3)
		{
			this.txtRanking.text = player.ranking.ToString();
			for (int i = 0; i < 3; i++)
			{
				this.ImgRanking[i].enabled = false;
			}
		}
		else
		{
			this.txtRanking.text = string.Empty;
			for (int i = 0; i < 3; i++)
			{
				this.ImgRanking[i].enabled = i == player.ranking - 1;
			}
		}
		this.idFB = player.facebookId;
		// Starts the Update check for this row's avatar, which stops once the cached sprite is
		// applied.
		this.isLoaded = true;
		if (OnlineCache.Code == player.code)
		{
			this.Khung.SetActive(true);
		}
		else
		{
			this.Khung.SetActive(false);
		}
	}

	public Sprite GetSpriteCountry(string nameCountry)
	{
		this.iDCountryData.CheckLoad();
		if (this.iDCountryData.Sprites.ContainsKey(nameCountry))
		{
			return this.iDCountryData.Sprites[nameCountry];
		}
		return null;
	}

	public void Update()
	{
		if (this.isLoaded && !string.IsNullOrEmpty(this.idFB) && CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey(this.idFB))
		{
			this.ImgAvatar.sprite = CacheAvatarManager.Instance.dictImageDownloaded[this.idFB];
			this.isLoaded = false;
		}
	}

	public void ShowAvatar(string ID)
	{
		if (!string.IsNullOrEmpty(ID))
		{
			if (CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey(ID))
			{
				this.ImgAvatar.sprite = CacheAvatarManager.Instance.dictImageDownloaded[ID];
			}
			else
			{
				CacheAvatarManager.Instance.DownloadImageFormUrl("https://graph.facebook.com/" + ID + "/picture?type=small&width=135&height=135", ID);
			}
		}
		else
		{
			this.ImgAvatar.sprite = CacheAvatarManager.Instance.defaultAvatar;
		}
	}
}
