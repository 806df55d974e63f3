/*
 * Feeds a recycling leaderboard list. SetupScroll starts the list view once with a row count and
 * one of two row callbacks. The list view then calls that callback for each row it shows. Each
 * callback reuses a pooled "ItemRank" object and passes absolute item indexes to its slots.
 * leaderboardEndlessData is the shared static leaderboard that row items read.
 */
using BestHTTP;
using Squadron1943.Network;
using SuperScrollView;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DataLeaderboardSrc : MonoBehaviour
{
	public SuperScrollView.LoopListView2 mLoopListView;

	public static Leaderboard leaderboardEndlessData;

	private int mItemCountPerRow = 1;

	public int mListItemTotalCount = 40;

	/// <summary>
	/// Only the first SetupScroll call takes effect; later calls return at once, even with a
	/// different i.
	/// </summary>
	private bool setup = true;

	public void SetupScroll(int i)
	{
		if (!setup)
		{
			return;
		}
		setup = false;
		// Ceiling division: 40 items at 1 per row gives 40 rows, and 41 items at 2 per row gives
		// 20 plus 1, so 21.
		int rowCount = this.mListItemTotalCount / this.mItemCountPerRow;
		if (this.mListItemTotalCount % this.mItemCountPerRow > 0)
		{
			rowCount++;
		}
		if (i == 0)
		{
			this.mLoopListView.InitListView(rowCount, this.OnGetItemByIndex, null);
		}
		else
		{
			this.mLoopListView.InitListView(rowCount, this.OnGetItemByIndex2, null);
		}
	}

	private LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
	{
		if (index < 0)
		{
			return null;
		}
		LoopListViewItem2 loopListViewItem = listView.NewListViewItem("ItemRank");
		ItemRow itemRow = loopListViewItem.GetComponent<ItemRow>();
		if (!loopListViewItem.IsInitHandlerCalled)
		{
			loopListViewItem.IsInitHandlerCalled = true;
		}
		for (int i = 0; i < this.mItemCountPerRow; i++)
		{
			int itemIndex = index * this.mItemCountPerRow + i;
			// In a partial last row, slots past the final item are hidden rather than filled.
			if (itemIndex >= this.mListItemTotalCount)
			{
				itemRow.mItemList[i].gameObject.SetActive(false);
				continue;
			}
			itemRow.mItemList[i].gameObject.SetActive(true);
			itemRow.mItemList[i].SetItemData(itemIndex);
		}
		return loopListViewItem;
	}

	private LoopListViewItem2 OnGetItemByIndex2(LoopListView2 listView, int index)
	{
		if (index < 0)
		{
			return null;
		}
		LoopListViewItem2 loopListViewItem = listView.NewListViewItem("ItemRank");
		ItemRow2 itemRow = loopListViewItem.GetComponent<ItemRow2>();
		if (!loopListViewItem.IsInitHandlerCalled)
		{
			loopListViewItem.IsInitHandlerCalled = true;
		}
		for (int i = 0; i < this.mItemCountPerRow; i++)
		{
			int itemIndex = index * this.mItemCountPerRow + i;
			if (itemIndex >= this.mListItemTotalCount)
			{
				itemRow.mItemList[i].gameObject.SetActive(false);
				continue;
			}
			itemRow.mItemList[i].gameObject.SetActive(true);
			itemRow.mItemList[i].SetItemData(itemIndex);
		}
		return loopListViewItem;
	}
}
