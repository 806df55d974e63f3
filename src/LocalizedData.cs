/*
 * At start, puts the store's localized price for product ID into the attached Text; if there is no
 * metadata, the text is left as it is.
 */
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
		ProductMetadata metadata = EasyMobile.InAppPurchasing.GetProductLocalizedData(this.ID);
		
		if (metadata != null) {
			this.GetComponent<Text> ().text = metadata.localizedPriceString;
		}

	}
}
