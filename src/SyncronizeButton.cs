/*
 * Asks lakePurchase to request completed transactions when clicked.
 */
using UnityEngine;

public class SyncronizeButton : MonoBehaviour {

	public LakePurchase lakePurchase;

	void OnClick()
	{
		lakePurchase.RequestCompletedTransactions();
	}
}
