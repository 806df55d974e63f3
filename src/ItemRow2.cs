/*
 * Component holding a public list of ItemRankingLocal entries for one row.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class ItemRow2 : MonoBehaviour {


	public List<ItemRankingLocal> mItemList;
}
