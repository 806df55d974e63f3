/*
 * Component holding a public list of Ranking entries for one row.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemRow : MonoBehaviour {

	public List<Ranking> mItemList;



	
}
