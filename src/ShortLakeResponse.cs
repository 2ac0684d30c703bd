/*
 * Summary data for one lake, which the Lake constructor copies, together with ownership checks on
 * the same stored flags that Lake uses.
 */
using UnityEngine;

public class ShortLakeResponse
{
	public int id;
	public float uPosX;
	public float uPosY;
	public float uPosZ;
	public string name;
	public string postNums;
	public string prv;
	public string cities;
	public float size;
	
	public bool IsFavorite()
	{
		return SecuredPlayerPrefs.GetBool("fav-" + id, false);
	}
	
	public bool UserHasLake(bool checkSubscriptionAccess = true)
	{
		// A period purchase grants every lake unless the caller passes false to ask only about the
		// per-lake flag.
		if(LakeManager.Instance.lakePurchase.hasPeriodPurchase && checkSubscriptionAccess){
			return true;
		}
		else{
			return SecuredPlayerPrefs.GetBool("bought-" + id, false);
		}
	}
}
