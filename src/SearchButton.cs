/*
 * Toggles the lake search input. The first click makes sure LakeManager is initialized and then
 * opens the search panel; if initialization fails, it shows a failure pop-up instead. A second
 * click closes the input. When the tween ends, AnimationFinished passes the current state on to
 * SearchScript.
 */
using UnityEngine;
using System.Collections;

public class SearchButton : MonoBehaviour
{
	public UILabel searchTextLabel;
	public TweenScale searchInputTween;
	public TweenScale searchFailedPopUpTween;
	public UILabel failPopUpHeader;
	public UILabel failPopUpInfo;
	public UILabel failPopUpButton;
	
	public SearchScript searchScript;
	public DisplayLakes lakeDisplayer;
	
	bool isActive = false;

	public Transform BackgroundSprite;
	
	void Start()
	{
		// Replaces any searchScript assigned in the inspector with the SearchScript on this same
		// object.
		searchScript = GetComponent<SearchScript>();
	}

	void OnClick()
	{
		if (!isActive)
		{
			// Set before initialization finishes, so a second click during initialization runs
			// DeSelect.
			isActive = true;
			if (LakeManager.Instance.Initialized)
			{
				DoStartSearch();
			}
			else
			{
				StartCoroutine(initializeSearch());
			}
		}
		else
		{
			DeSelect();
		}
	}

	IEnumerator initializeSearch()
	{
		// Waits for the whole Initialize coroutine before checking whether it succeeded.
		yield return StartCoroutine(LakeManager.Instance.Initialize());
		if (LakeManager.Instance.Initialized)
		{
			DoStartSearch();
		}
		else
		{
			searchFailedPopUpTween.gameObject.SetActive(true);
			searchFailedPopUpTween.Play(true);
			failPopUpHeader.text = AppLocalization.GetString("search_fail_header");
			failPopUpInfo.text = AppLocalization.GetString("search_fail_info");
			failPopUpButton.text = AppLocalization.GetString("search_fail_button");
		}
	}
	
	void DoStartSearch()
	{
		lakeDisplayer.SetPanel(DisplayLakes.PanelDisplayState.search);
		searchInputTween.gameObject.SetActive(true);
		searchInputTween.Play(true);
		searchTextLabel.text = AppLocalization.GetString("search_lake");
	}
	
	public void DeSelect()
	{
		if (isActive)
		{
			isActive = false;
			searchInputTween.Play(false);

			//Find collider thing and disable
			BackgroundSprite.gameObject.SetActive(false);
		}
	}
	
	public void AnimationFinished()
	{
		// isActive tells SearchScript whether the finished animation was the open or the close.
		searchScript.SearchButtonAnimDone(isActive);
	}
}
