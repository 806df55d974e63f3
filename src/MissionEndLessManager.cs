/*
 * Runs the endless-mode panel. Each time it is enabled, it refreshes kill-quest progress, packs
 * the unlocked aircraft into one number, sends a player update and asks for the world leaderboard.
 * Quest state lives in EndlessQuestHandler; this class reads it and redraws after claims or kills.
 * Choosing a tab lights one Light object, shows the loading indicator, hides the leaderboard
 * content and sends a CSLeaderboard request for the matching endless rank type.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Elite.Data;
using I2.Loc;
using ZenveZa;
using Squadron1943.Network;
using Sirenix.OdinInspector;

public class MissionEndLessManager : MonoBehaviour
{
	/// <summary>
	/// Only the three _ENDLESS values are sent from here, as uint 6, 7 and 8.
	/// </summary>
	public enum RankType
	{
		WORLD,
		COUNTRY,
		FRIEND,
		WORLD_OFFLINE,
		COUNTRY_OFFLINE,
		FRIEND_OFFLINE,
		WORLD_ENDLESS,
		COUNTRY_ENDLESS,
		FRIEND_ENDLESS
	}

	public Text numberStarClaim;

	public Button btnClaim;

	public Text nameMission;

	public Text targetMission;

	public Image barProgess;

	public Text txtProgess;

	public bool isSpawnUI;

	public Transform parrentGemSpawnUI;

	public Transform gemSpawnUIObj;

	public RectTransform rectCloneSpawnUI;

	private int bomber2;

	private int fighter4;

	private int fighter6;

	private int fighter100;

	private int fighterXP55;

	public GameObject[] Light;

	private void OnEnable()
	{
		// Reward icons spawned on claim are parented to this panel.
		parrentGemSpawnUI = base.transform;
		ChangeUIMission();
		ChangeListPlayer();
		new CSUpdatePlayer(Player.GetCurPlayer()).Send();
		ChooseTypeRanking(0);
	}

	public void ClaimReWard()
	{
		PersistentSingleton<EndlessQuestHandler>.Instance.ClaimReward();
		if (isSpawnUI)
		{
			Transform icon = SgkSingleton<PoolSpawnMoney>.Instance.SpawnUI(gemSpawnUIObj, parrentGemSpawnUI, rectCloneSpawnUI);
			icon.GetComponent<AnimMoneyUICtrl>().RunAnim();
		}
		ChangeUIMission();
		SoundBase.instance.PlayOne(SoundBase.instance.Click, 1f);
	}

	private void ChangeUIMission()
	{
		int currentEnemy = PersistentSingleton<EndlessQuestHandler>.Instance.CurrentEnemy;
		int questTarget = PersistentSingleton<EndlessQuestHandler>.Instance.GetQuestTarget();
		if (currentEnemy >= questTarget)
		{
			btnClaim.interactable = true;
		}
		else
		{
			btnClaim.interactable = false;
		}
		txtProgess.text = currentEnemy + "/" + questTarget;
		// The clamp fills the bar fully when kills pass the target: 15 of 10 gives 1, and 3 of 10
		// gives 0.3. A duration of 0 sets the fill at once.
		float progress = Mathf.Clamp01((float)currentEnemy / questTarget);
		barProgess.DOFillAmount(progress, 0f);
		numberStarClaim.text = PersistentSingleton<EndlessQuestHandler>.Instance.GetRewardOfCurrentMission().ToString();
		nameMission.text = ScriptLocalization.endendles_name_mission + " " + PersistentSingleton<EndlessQuestHandler>.Instance.CurrentMission;
		targetMission.text = ScriptLocalization.name_kill + " " + questTarget + " " + ScriptLocalization.name_enemies;
	}

	[Button]
	public void Cheat()
	{
		PersistentSingleton<EndlessQuestHandler>.Instance.AddEnemyKilledByPlayer(1000);
		ChangeUIMission();
	}

	public void ChangeListPlayer()
	{
		// These flags only ever go from 0 to 1 while this component exists.
		bomber2 = 1;
		if (EliteNewSingleton<AirCraftHandler>.Instance.GetAirCraft(AirCraftKind.GrummanF4FWildcat).isUnlocked)
		{
			fighter4 = 1;
		}
		if (EliteNewSingleton<AirCraftHandler>.Instance.GetAirCraft(AirCraftKind.GrummanF6FHellcat).isUnlocked)
		{
			fighter6 = 1;
		}
		if (EliteNewSingleton<AirCraftHandler>.Instance.GetAirCraft(AirCraftKind.F100).isUnlocked)
		{
			fighter100 = 1;
		}
		if (EliteNewSingleton<AirCraftHandler>.Instance.GetAirCraft(AirCraftKind.Xp55).isUnlocked)
		{
			fighterXP55 = 1;
		}
		// Packs one decimal digit per aircraft. With only GrummanF6FHellcat and Xp55 unlocked,
		// this is 10000 + 100 + 1 = 10101.
		ShowPopUpChoose.listPlane = bomber2 * 10000 + fighter4 * 1000 + fighter6 * 100 + fighter100 * 10 + fighterXP55;
	}

	public void ChooseTypeRanking(int tab)
	{
		SgkSingleton<ShowRankingEndLess>.Instance.Loading.SetActive(true);
		for (int i = 0; i < Light.Length; i++)
		{
			Light[i].SetActive(i == tab);
		}
		SgkSingleton<ShowRankingEndLess>.Instance.contentEndless.SetActive(false);
		// A tab outside 0 to 2 sends no request and leaves the loading indicator on.
		switch (tab)
		{
		case 0:
			new CSLeaderboard((uint)RankType.WORLD_ENDLESS).Send();
			break;
		case 1:
			new CSLeaderboard((uint)RankType.COUNTRY_ENDLESS).Send();
			break;
		case 2:
			new CSLeaderboard((uint)RankType.FRIEND_ENDLESS).Send();
			break;
		}
	}
}
