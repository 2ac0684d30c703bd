/*
 * Retries loading a lake, shrinks away the retry pop-up, and after 20 s deactivates the pop-up if
 * no load is still running.
 */
using UnityEngine;
using System.Collections;

public class RetryLakeLoadButton : MonoBehaviour
{
	public int currentLakeId;

	void OnClick()
	{
		StartCoroutine(LakeManager.Instance.LoadLake(currentLakeId));
		transform.parent.GetComponent<TweenScale>().Play(false);
		StartCoroutine(checkIfIShouldDeactivate());
	}

	IEnumerator checkIfIShouldDeactivate()
	{
		yield return new WaitForSeconds(20.0f);
		// If a load is still running after 20 s, the pop-up object stays active.
		if (!LakeManager.Instance.IsLoadingLake)
		{
			transform.parent.gameObject.SetActive(false);
		}
	}
}
