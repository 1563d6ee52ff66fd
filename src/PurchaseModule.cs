/*
 * OfferBuy returns true unless AdMob is enabled and the "firstKey" PlayerPrefs key already exists.
 */
using UnityEngine;

public class PurchaseModule : MonoBehaviour
{
	public bool OfferBuy()
	{
        if(ManagerGoogle.Instance.IsAdmobEnabled())
        {
            if(!PlayerPrefs.HasKey("firstKey"))
                return true;
            else
                return false;
        }
		else
            return true;
	}
}
