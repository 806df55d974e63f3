/*
 * Shows one lucky box reward slot by setting its icon sprite and value text.
 */
using ZenveZa;
using UnityEngine;
using UnityEngine.UI;

public class LuckyBoxShowRewardUIChild : MonoBehaviour
{
	public Image icon;
	public Text value;
	public void SetUI(Sprite spr, string valueText)
	{
		icon.sprite = spr;
		value.text = valueText;
	}
}
