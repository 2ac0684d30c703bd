/*
 * Builds the favorite-lakes list as buttons, reusing one template button for the first entry and
 * cloning it for the rest. Start scales the layout, waits briefly, then builds the list. Later
 * enables rebuild it after a delay, but only once Start has finished. Each rebuild destroys
 * earlier clones before spawning new ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FavoritesMenu : MonoBehaviour 
{
	/// <summary>
	/// Stays true until Start's setup completes, so OnEnable during the first activation does not
	/// start a second build.
	/// </summary>
	bool firstRun = true;
	public ScaleLakeItem lakeScaler;
	public FavoriteLakeButton favoriteButton;
	/// <summary>
	/// Holds only the clones, never the template button, so clearing leaves the template in place.
	/// </summary>
	public List<FavoriteLakeButton> spawnedButtons;
	public UILabel menuTitle;
	// Use this for initialization
	IEnumerator Start () 
	{
		menuTitle.text = AppLocalization.GetString("favorites_header");
		
		lakeScaler.ScaleItemForScreen();
		
		yield return new WaitForSeconds(.05f);
	
		SetupFavoriteMenu();
		
		//Last so we do not run setup more than once.
		firstRun = false;
	}
	
	void OnEnable()
	{
		if (!firstRun) 
		{
			StartCoroutine(delayedSetupMenu());
		}
	}
	
	IEnumerator delayedSetupMenu()
	{
		yield return new WaitForSeconds(.1f);
		SetupFavoriteMenu();
	}

	
	string LakeFormatter(Lake lake)
	{
		// Adds a space after each comma in the post numbers, e.g. "100,200" becomes "100, 200".
		return lake.Name + ", " + lake.PostNumbers.Replace(",",", ") + ", " + lake.SimpleCityString;
	}
	
	void ClearFavoriteMenu()
	{
		if (spawnedButtons != null) 
		{
			foreach (FavoriteLakeButton btn in spawnedButtons) 
			{
				NGUITools.DestroyImmediate(btn.gameObject);
			}
			
			spawnedButtons.Clear();
		}
	}
	
	void SetupFavoriteMenu()
	{
		ClearFavoriteMenu();

		spawnedButtons = new List<FavoriteLakeButton>();
		
		// With no favorites, the template shows a message and its lake button is hidden.
		if (LakeManager.Instance.FavoriteLakes.Count == 0) 
		{
			favoriteButton.lakeLabel.text = AppLocalization.GetString("no_favorites_found");
			favoriteButton.contentsLabel.text = AppLocalization.GetString("no_favorites_found_contents");
			favoriteButton.lakeButton.gameObject.SetActive(false);
		} else {
			
			int i = 0;
			//Spawn the lakes.
			foreach (Lake lake in LakeManager.Instance.FavoriteLakes) 
			{

				//Check to make sure the user has this lake
				if (!lake.UserHasLake && !LakeManager.Instance.lakePurchase.hasPeriodPurchase) 
				{
					continue;	
				}
				
				//Use the old one for the first item.
				if (i == 0) 
				{
					favoriteButton.lakeButton.gameObject.SetActive(true);
					favoriteButton.lakeLabel.text = LakeFormatter(lake);
					favoriteButton.contentsLabel.text = AppLocalization.GetString("found_favorite_contents");
					favoriteButton.lake = lake;
				} else {
					GameObject go = NGUITools.AddChild(favoriteButton.transform.parent.gameObject,favoriteButton.gameObject);
					go.transform.parent = favoriteButton.transform.parent.transform;
					spawnedButtons.Add(go.GetComponent<FavoriteLakeButton>());
					go.GetComponent<FavoriteLakeButton>().lake = lake;
					go.GetComponent<FavoriteLakeButton>().lakeLabel.text = LakeFormatter(lake);
					
				}
				i++;
			} 
			
			// Tells the grid to lay out the template and its clones again.
			favoriteButton.transform.parent.GetComponent<UIGrid>().repositionNow = true;
		}
	}
}
