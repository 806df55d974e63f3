/*
 * Runs the boss-end results screen. Start stops the music, plays the end sound, credits
 * EndGameUI's gem and star totals to GameUnit and sends a player update. It then starts a
 * coroutine that counts three result texts up from zero. The player leaves to the Menu scene
 * through ButtonMenu or the Escape key.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using DOTweenExtension;

public class EndBoss : MonoBehaviour
{

	public static float takeDameBoss = 100f;


	public Text[] texttotal;


	public bl_SceneLoader bl;


	Sequence mySequence;


	void Start ()
	{


		MusicBase.Instance.StopMusic ();

		SoundBase._instance.PlayOne (SoundBase._instance.EndBoss, 1f);

		PersistentSingleton<Elite.Data.GameUnit>.Instance.AddGem (EndGameUI.totalGem);



		PersistentSingleton<Elite.Data.GameUnit>.Instance.AddStar (EndGameUI.playerStar);

		StartCoroutine (AnimationUI (1));

		new Squadron1943.Network.CSUpdatePlayer (Squadron1943.Network.Player.GetCurPlayer ()).Send ();

	}


	/// <summary>
	/// Waits frameCount frames, then builds a sequence. Its counters run one after another, one second
	/// each.
	/// </summary>
	IEnumerator AnimationUI (int frameCount)
	{

		for (int i = 0; i < (frameCount); i++) {
			yield return 0;
		}

		mySequence = DOTween.Sequence ();



		// takeDameBoss is a float cast to int, so 99.7 is shown as 99.
		mySequence.Append (texttotal [0].DOTextInt (0, (int)takeDameBoss, 1));
		mySequence.Append (this.texttotal [1].DOTextInt (0, EndGameUI.playerStar, 1));
		mySequence.Append (this.texttotal [2].DOTextInt (0, EndGameUI.totalGem, 1));

	}

	public void ButtonMenu ()
	{
		
		System.GC.Collect ();

		bl.LoadLevel ("Menu");

		// Kill(false) stops the count-up without jumping the texts to their final values.
		mySequence.Kill (false);
	}

	void Update ()
	{

		if (Input.GetKeyDown (KeyCode.Escape)) {

			// Escape loads Menu directly through SceneManager instead of bl, and skips GC.Collect
			// and the sequence kill.
			UnityEngine.SceneManagement.SceneManager.LoadScene ("Menu");
		}

	}

}
