/*
 * Shows one modal pop-up at a time, with localized title and info text and an optional callback.
 * Requests that arrive while one is showing are queued and shown first-in, first-out as each is
 * closed. The object fades in and out with a TweenAlpha and deactivates itself once AnimComplete
 * runs after the fade-out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopUpBuilder : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel infoLabel;

	public GameObject AllObjects;
	
	/// <summary>
	/// Set in Awake and returned by get, so callers reach this builder without holding a reference
	/// to it.
	/// </summary>
	static PopUpBuilder instance;
	
	bool isDisplayingPopUp = false;
	
	struct PopUpObject
	{
		public string titleStringId;
		public string infoStringId;
		public Action action;
	}

	/// <summary>
	/// Only its action field is used; the visible text lives in the labels.
	/// </summary>
	PopUpObject currentPopUp;
	List<PopUpObject> popUpList;
	
	TweenAlpha tweener;
	public static PopUpBuilder get
	{
		get
		{
			return instance;
		}
	}
	
	void Awake ()
	{
		instance = this;
		
		popUpList = new List<PopUpObject>();
		tweener = GetComponent<TweenAlpha>();
		AllObjects.SetActive(true);
		// Starts hidden; DisplayPopUp activates the object again when it is needed.
		gameObject.SetActive(false);
	}
	
	public void DisplayPopUp(string titleStringId, string infoStringId, Action action = null)
	{
		if (isDisplayingPopUp)
		{
			PopUpObject popUpObject;
			popUpObject.titleStringId = titleStringId;
			popUpObject.infoStringId = infoStringId;
			popUpObject.action = action;
			
			popUpList.Add(popUpObject);
		}
		else
		{
			gameObject.SetActive(true);
			tweener.Play(true);
			currentPopUp.action = action;
			titleLabel.text = AppLocalization.GetString(titleStringId);
			infoLabel.text = AppLocalization.GetString(infoStringId);
			isDisplayingPopUp = true;
		}
	}
	
	public void ClosePopUp()
	{
		// The current pop-up's callback runs before the next queued one takes its place.
		if (currentPopUp.action != null)
		{
			currentPopUp.action();
		}
		
		// Queued pop-ups swap in their text without a new fade, so the panel stays visible until
		// the queue is empty.
		if (popUpList.Count > 0)
		{
			titleLabel.text = AppLocalization.GetString(popUpList[0].titleStringId);
			infoLabel.text = AppLocalization.GetString(popUpList[0].infoStringId);
			currentPopUp.action = popUpList[0].action;
			popUpList.RemoveAt(0);
		}
		else
		{
			tweener.Play(false);
			isDisplayingPopUp = false;
		}
	}
	
	public void AnimComplete()
	{
		// Deactivates only when no pop-up is showing, so the end of a fade-in leaves the panel
		// active.
		if (!isDisplayingPopUp)
		{
			gameObject.SetActive(false);
		}
	}
}
