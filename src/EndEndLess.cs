/*
 * Runs the endless-mode results screen. Start credits gems and stars, reports kills to
 * EndlessQuestHandler, and records a new best score both locally and online. It also fills the
 * mission progress panel and counts three result texts up. ButtonMenu may show an interstitial ad
 * before loading Menu, based on counters kept in ClientDataCache and UIManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using DOTweenExtension;
using ZenveZa;

public class EndEndLess : MonoBehaviour
{

	public static int numberEnemyDestroy = 100;


	public Text[] texttotal;


	public bl_SceneLoader bl;

	Sequence mySequence;

	public Text nameMission;

	public Image imgProgess;

	public Text txtProgess;

	public Image NewScore;

	private int checkAds;

	private int totalScore=100;

	
	void Start ()
	{
		ShowPopUpChoose.isFightEndLess = true;
		checkAds = ClientDataCache.CheckShowAds;
		MusicBase.Instance.StopMusic ();

		SoundBase._instance.PlayOne (SoundBase._instance.EndBoss, 1f);

		PersistentSingleton<Elite.Data.GameUnit>.Instance.AddGem (EndGameUI.totalGem);
		
		PersistentSingleton<Elite.Data.GameUnit>.Instance.AddStar (EndGameUI.playerStar);

		PersistentSingleton<Elite.Data.EndlessQuestHandler>.Instance.AddEnemyKilledByPlayer (numberEnemyDestroy);

		// The score from LevelManagerCore replaces the field's starting 100 before anything
		// displays it.
		totalScore = LevelManagerCore.Score;
		
		// Only a strictly higher score replaces the cached best, shows the NewScore badge after 3
		// seconds and sends the score; a tie does none of this.
		if (OnlineCache.Score < totalScore) {
			OnlineCache.Score = totalScore;
			this.Delay (3f, () => {
				NewScore.gameObject.SetActive (true);
				// From() makes the badge start at scale 1.5 and shrink to its set scale over 0.15
				// seconds. mySequence comes from AnimationUI, which builds it one frame after
				// Start.
				mySequence.Append (NewScore.rectTransform.DOScale (1.5f, 0.15f).From ());
			});
			new Squadron1943.Network.CSEndlessScore (OnlineCache.Score).Send ();
		}

		StartCoroutine (ChangeUIMission());

		StartCoroutine (AnimationUI (1));

		new Squadron1943.Network.CSUpdatePlayer (Squadron1943.Network.Player.GetCurPlayer ()).Send ();
		
	}
	
	
	IEnumerator AnimationUI (int frameCount)
	{
		
		for (int i = 0; i < (frameCount); i++) {
			yield return 0;
		}
		
		mySequence = DOTween.Sequence ();
		
		mySequence.Append (texttotal [0].DOTextInt (0, numberEnemyDestroy, 1));
		mySequence.Append (this.texttotal [1].DOTextInt (0, EndGameUI.playerStar, 1));
		mySequence.Append (this.texttotal [2].DOTextInt (0, totalScore, 1));
		mySequence.Play ();
	}

	public void ButtonMenu ()
	{
		ShowAds ();

		System.GC.Collect ();
		
		bl.LoadLevel ("Menu");
		
		mySequence.Kill (false);
	}
	
	IEnumerator ChangeUIMission ()
	{
		
		yield return new WaitForEndOfFrame ();

		int currentEnemy = PersistentSingleton<Elite.Data.EndlessQuestHandler>.Instance.CurrentEnemy;

		int target = PersistentSingleton<Elite.Data.EndlessQuestHandler>.Instance.GetQuestTarget ();

		txtProgess.text = string.Format ("{0}/{1}", currentEnemy, target);
	
		// Float division clamped to 0..1. For example, 45 of 30 gives 1.5, shown as a full bar,
		// while the text still reads 45/30. A target of 0 with any kills divides to infinity,
		// which also clamps to 1.
		float progress = Mathf.Clamp01 ((float)currentEnemy / target);

		// A zero duration applies the fill without animating.
		imgProgess.DOFillAmount (progress, 0);

		nameMission.text = I2.Loc.ScriptLocalization.endendles_name_mission + " " + PersistentSingleton<Elite.Data.EndlessQuestHandler>.Instance.CurrentMission.ToString ();
		
	}

	void ShowAds ()
	{
		System.GC.Collect ();
		// The first three calls only raise checkAds to 3 and store it. After that, every call
		// increments UIManager.coutAds and shows an ad unless the new count is a multiple of 3;
		// for example, counts 4 and 5 show an ad and 6 skips.
		if (checkAds >= 3) {
			UIManager.coutAds++;
			if (UIManager.coutAds % 3 != 0) {
				PersistentSingleton<IronSourceManager >.Instance.ShowInterstitialAd ();
			}
		}
		else {
			checkAds++;
			ClientDataCache.CheckShowAds = checkAds;
		}
	}

	void Update ()
	{
		
		if (Input.GetKeyDown (KeyCode.Escape)) {

			UnityEngine.SceneManagement.SceneManager.LoadScene ("Menu");
		}
		
	}
	
}
