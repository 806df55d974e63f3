/*
 * A debug panel whose two buttons raise or lower the speed of the scene's PlayerController by 10
 * and show the new value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TestSpeedPlayer : MonoBehaviour
{
	public Text text;

	public PlayerController player;

	public Button btnIncrease;

	public Button btnDecrease;

	private void Start()
	{
		StartCoroutine(CoroutineGetPlayerController());
		btnIncrease.onClick.AddListener(delegate
		{
			IncreaseSpeed();
		});
		btnDecrease.onClick.AddListener(delegate
		{
			DecreaseSpeed();
		});
	}

	private IEnumerator CoroutineGetPlayerController()
	{
		// Waits one frame end so the player object exists before the lookup.
		yield return new WaitForEndOfFrame();
		player = Object.FindObjectOfType<PlayerController>();
	}

	public void IncreaseSpeed()
	{
		player.speed += 10f;
		text.text = player.speed.ToString();
	}

	public void DecreaseSpeed()
	{
		// Lowers speed only from 10 or more.
		if (player.speed >= 10f)
		{
			player.speed -= 10f;
			text.text = player.speed.ToString();
		}
	}
}
