/*
 * Switches between the app's menus. Each MenuState is paired with a menu object in menus, and
 * GoToState fades or hides the current menu, shows the new one, sets the screen orientation and
 * tells LakeManager to open or close its map views. The single instance is reachable through
 * Instance once Awake has run. Start treats menus[0] as the main menu, and LoadingDone makes it
 * usable by fading it in and enabling the button colliders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour
{
    #region Nested Types

    public enum MenuState
    {
        Main,
        LakePurchase,
        FavoritesLakes,
        MapDisplay,
        PurchasedLakes,
        News,
        Contact,
        NewsPiece,
        LakeMenu,
        LakeSinglePurchase,
        LakePackageMenu,
        LakeInfoMenu,
        LakeMapMenu,
        LakeSynkronizeMenu
    }

    [System.Serializable]
    public class MenuObject
    {
        public GameObject gameObject;
        public MenuState state;
    }

    #endregion

    private static MainMenu instance;
    public MenuObject[] menus;
    public UILabel loadLabel;
    public Collider[] buttonColliders;
    public MapMenu mapMenu;
    /// <summary>
    /// The menu shown now; GoToState fades or hides it when the state changes.
    /// </summary>
    GameObject lastMenu;
    MenuState currentState;
    /// <summary>
    /// The state before currentState. It gives the lake menu a back target past the single-purchase
    /// menu.
    /// </summary>
    MenuState previousState;

    public static MainMenu Instance
    {
        get
        {
            return instance;
        }
    }

    public MainMenu.MenuState state
    {
        get
        {
            return currentState;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        lastMenu = menus[0].gameObject;
        currentState = MenuState.Main;
        previousState = MainMenu.MenuState.Main;
        Screen.orientation = ScreenOrientation.Portrait;
		// The fade stays off until LoadingDone plays it forward.
		lastMenu.GetComponent<TweenAlpha>().enabled = false;
    }

	public void LoadingDone()
	{
		if(lastMenu.GetComponent<TweenAlpha>() != null)
			lastMenu.GetComponent<TweenAlpha>().Play(true);

		loadLabel.gameObject.SetActive(false);
		foreach(Collider col in buttonColliders)
		{
			col.enabled = true;
		}

		SimpleMenuButton[] simpleButtons = GetComponentsInChildren<SimpleMenuButton>();
		foreach (SimpleMenuButton button in simpleButtons)
		{
			button.SetupLabel();
		}
	}

    public void GoToState(MenuState newState)
    {
        // Asking for the current state does nothing.
        if (newState != currentState)
        {
            if (lastMenu.GetComponent<TweenAlpha>() != null)
            {
                lastMenu.GetComponent<TweenAlpha>().Play(false);
            }
            else
            {
                lastMenu.SetActive(false);
            }

            // Every state except MapDisplay forces portrait and closes the map. AnimationDone
            // turns on autorotation for the map states after the switch.
            if (newState != MenuState.MapDisplay)
            {
                Screen.orientation = ScreenOrientation.Portrait;
                Screen.autorotateToPortrait = true;
                LakeManager.Instance.CloseDenmark();
            }
            else
            {
                LakeManager.Instance.OpenDenmark();
            }
            // This starts before the new menu is shown and hides the old menu once its fade has
            // run.
            StartCoroutine(timedDisable(lastMenu, newState));

            foreach (MenuObject menuObject in menus)
            {
                if (menuObject.state == newState && menuObject.gameObject != null)
                {
                    if (newState == MenuState.LakeMapMenu)
                        mapMenu.isLoadingLake = true;

                    menuObject.gameObject.SetActive(true);
                    // The lake menu's back button returns to the state the user came from, except
                    // from the single-purchase menu, where it goes back one more step. Example:
                    // LakePurchase, then LakeSinglePurchase, then LakeMenu gives a back button to
                    // LakePurchase. Coming from the lake map leaves the back button as it was.
                    if (newState == MenuState.LakeMenu && currentState != MenuState.LakeMapMenu)
                    {
                        if (currentState != MenuState.LakeSinglePurchase)
                            menuObject.gameObject.GetComponent<LakeMenu>().backButton.toState = currentState;
                        else
                            menuObject.gameObject.GetComponent<LakeMenu>().backButton.toState = previousState;
                        menuObject.gameObject.GetComponent<LakeMenu>().backButton.SetupLabel();
                    }
                    else if (newState == MenuState.LakeMenu && currentState == MenuState.LakeMapMenu || newState == MenuState.Main && currentState == MenuState.LakeMapMenu)
                    {
                        LakeManager.Instance.CloseLakeView();
                    }
                    if (newState == MenuState.LakeSinglePurchase)
                    {
                        menuObject.gameObject.GetComponent<LakeSinglePurchaseMenu>().backButton.toState = currentState;
                        menuObject.gameObject.GetComponent<LakeSinglePurchaseMenu>().backButton.SetupLabel();
                    }

                    if (menuObject.gameObject.GetComponent<TweenAlpha>() != null)
                    {
                        menuObject.gameObject.GetComponent<TweenAlpha>().Play(true);
                    }
                    lastMenu = menuObject.gameObject;
                }
            }
            previousState = currentState;
            currentState = newState;
            AnimationDone();
        }
    }

    /// <summary>
    /// Waits for the old menu's fade time plus 0.02 s, then deactivates it only if the state is
    /// still newState. If the user goes from A to B and back to A during the fade, the state is A
    /// rather than B, so A stays active. Menus without a TweenAlpha were already deactivated in
    /// GoToState.
    /// </summary>
    IEnumerator timedDisable(GameObject disableObject, MenuState newState)
    {
        TweenAlpha tweener = disableObject.GetComponent<TweenAlpha>();
        if (tweener != null && disableObject != this.gameObject)
        {
            yield return new WaitForSeconds(tweener.duration + 0.02f);

            if (newState == Instance.state)
            {
                tweener.gameObject.SetActive(false);
            }
        }
        yield return null;
    }

    void AnimationDone()
    {
        if (currentState == MenuState.MapDisplay || currentState == MenuState.LakeMapMenu)
        {
            Screen.orientation = ScreenOrientation.AutoRotation;
        }
    }

    void Update()
    {
        // Escape is also the Android back key, so it quits the app from any menu.
        if (Input.GetKeyUp(KeyCode.Escape))
            Application.Quit();
    }
}
