using UnityEngine;
using System.Collections;

public class RetryLakeSearchConnectButton : MonoBehaviour
{
	void OnClick()
	{	//maybe the player has internet access again, so we try to initialize again
		LakeManager.Instance.StartCoroutine(LakeManager.Instance.Initialize());
		transform.parent.GetComponent<TweenScale>().Play(false);
		StartCoroutine(checkIfPopupShouldClose());
	}
	
	IEnumerator checkIfPopupShouldClose()
	{
		// Gives the closing tween 0.4 s before the popup is deactivated.
		yield return new WaitForSeconds(0.4f);
		transform.parent.gameObject.SetActive(false);
	}
}
