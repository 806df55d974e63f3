/*
 * Stores the data index given to a row child; it stays -1 until SetItemData runs.
 */
using UnityEngine;

public class ItemChildRow : MonoBehaviour {
	int mItemDataIndex = -1;

	public void Init()
	{
		
	}
	
	public void SetItemData(int itemIndex) {
		mItemDataIndex = itemIndex;
	}
}
