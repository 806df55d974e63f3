using UnityEngine;
using UnityEngine.UI;

using EasyMobile;
using BestHTTP;
using UnityEngine.Purchasing;

public class LocalizedData : MonoBehaviour
{
	
	public string ID;
	
	void Start ()
	{
		// Null when no localized data exists for this ID; the text then keeps its existing value.
		ProductMetadata sku = EasyMobile.InAppPurchasing.GetProductLocalizedData(this.ID);
		
		if (sku != null) {
			this.GetComponent<Text> ().text = sku.localizedPriceString;
		}

	}
}
