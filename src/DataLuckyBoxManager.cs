/*
 * Holds the normal and epic lucky box reward tables and the sprites shown for each reward type, as
 * a ScriptableObject asset. Two Inspector buttons rebuild a table from the imported sheet:
 * ImportNormalBox reads sheet entry 0 and ImporEpicBox reads entry 1. Each sheet row becomes one
 * LuckyBoxRewardData, with its item name turned into a SpinReward by SwitchTypeLuckyBoxSheet.
 */
using System;
using ZenveZa;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "DataLuckyBox", menuName = "DataScriptable/DataLuckyBox", order = 0)]
public class DataLuckyBoxManager : ScriptableObject
{
	/// <summary>
	/// Imported sheet data: LuckyBoxs[0] feeds the normal box table and LuckyBoxs[1] feeds the epic
	/// box table.
	/// </summary>
	public SerializableSet sheet;
	/// <summary>
	/// LuckyBoxRewardUI reads rows by index, so reordering or re-importing rows changes which
	/// reward a drawn key gives.
	/// </summary>
	public LuckyBoxRewardData[] dataNormalBox;
	public LuckyBoxRewardData[] dataEpicBox;
	[InlineEditor(InlineEditorModes.SmallPreview, PreviewHeight = 60f)]
	public Sprite sprStars;
	[InlineEditor(InlineEditorModes.SmallPreview, PreviewHeight = 60f)]
	public Sprite sprGems;
	[InlineEditor(InlineEditorModes.SmallPreview, PreviewHeight = 60f)]
	public Sprite sprMagnetic;
	[InlineEditor(InlineEditorModes.SmallPreview, PreviewHeight = 60f)]
	public Sprite sprHP;
	[InlineEditor(InlineEditorModes.SmallPreview, PreviewHeight = 60f)]
	public Sprite sprDoubleStar;
	[InlineEditor(InlineEditorModes.SmallPreview, PreviewHeight = 60f)]
	public Sprite sprDrone;
	[InlineEditor(InlineEditorModes.SmallPreview, PreviewHeight = 60f)]
	public Sprite sprNormalBox;
	[InlineEditor(InlineEditorModes.SmallPreview, PreviewHeight = 60f)]
	public Sprite sprEpicBox;
	[InlineEditor(InlineEditorModes.SmallPreview, PreviewHeight = 60f)]
	public Sprite sprTicket;

	[Button]
	private void ImportNormalBox()
	{
		LuckyBoxSheet luckyBoxSheet = sheet.LuckyBoxs[0];
		// The old array is replaced outright. items, numberOfItem and ratioOfItem are read in
		// parallel by index, so the two number arrays must be at least as long as items or the
		// loop throws IndexOutOfRangeException.
		dataNormalBox = new LuckyBoxRewardData[luckyBoxSheet.items.Length];
		for (int i = 0; i < dataNormalBox.Length; i++)
		{
			int j = i;
			dataNormalBox[j] = new LuckyBoxRewardData
			{
				values = luckyBoxSheet.numberOfItem[j],
				probability = luckyBoxSheet.ratioOfItem[j],
				typeReward = SwitchTypeLuckyBoxSheet(luckyBoxSheet.items[j])
			};
		}
	}

	[Button]
	private void ImporEpicBox()
	{
		LuckyBoxSheet luckyBoxSheet = sheet.LuckyBoxs[1];
		// Same parallel-array rule as the normal box import, using sheet entry 1.
		dataEpicBox = new LuckyBoxRewardData[luckyBoxSheet.items.Length];
		for (int i = 0; i < dataEpicBox.Length; i++)
		{
			int j = i;
			dataEpicBox[j] = new LuckyBoxRewardData
			{
				values = luckyBoxSheet.numberOfItem[j],
				probability = luckyBoxSheet.ratioOfItem[j],
				typeReward = SwitchTypeLuckyBoxSheet(luckyBoxSheet.items[j])
			};
		}
	}

	/// <summary>
	/// The match is exact and case-sensitive, and some sheet names differ from enum names:
	/// "WingmanPowerUp" gives Drone. No sheet string maps to EpicBox.
	/// </summary>
	private LuckyBoxRewardData.SpinReward SwitchTypeLuckyBoxSheet(string input)
	{
		switch (input)
		{
			case "Stars":
				return LuckyBoxRewardData.SpinReward.Stars;

			case "Gems":
				return LuckyBoxRewardData.SpinReward.Gems;

			case "MagneticPowerUp":
				return LuckyBoxRewardData.SpinReward.Magnetic;

			case "HPPowerUp":
				return LuckyBoxRewardData.SpinReward.HP;

			case "DoubleStarPowerUp":
				return LuckyBoxRewardData.SpinReward.DoubleStar;

			case "WingmanPowerUp":
				return LuckyBoxRewardData.SpinReward.Drone;

			case "NormalBox":
				return LuckyBoxRewardData.SpinReward.NormalBox;

			// Any unmatched name, including null, becomes Stars. For example, "gems" in lower case
			// yields Stars, not Gems.
			default:
				return LuckyBoxRewardData.SpinReward.Stars;
		}
	}

	[Serializable]
	public class LuckyBoxRewardData
	{
		/// <summary>
		/// Unity stores enum fields as integers, so inserting or reordering members changes the
		/// rewards held in saved assets.
		/// </summary>
		public enum SpinReward
		{
			Stars,
			Gems,
			Magnetic,
			HP,
			DoubleStar,
			Drone,
			NormalBox,
			EpicBox
		}
		public SpinReward typeReward;
		public int values;
		public int probability;
	}
}
