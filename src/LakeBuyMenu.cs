/*
 * Switches between the subscription, lakes and packages panels of the purchase screen. Start
 * activates the first panel whose state is Subscribtion. GoToState activates the target before
 * deactivating the current panel, and ignores the current state or a state missing from menus. A
 * static instance set in Awake lets tab buttons reach it.
 */
using System;
using UnityEngine;

public class LakeBuyMenu : MonoBehaviour {
    
    static LakeBuyMenu instance; 
    
    public enum BuyMenuState{
        Subscribtion,
        Lakes,
        Packages
    }
    BuyMenuState currentState;

    
    /// <summary>
    /// Serializable so that menus entries can be edited in the Unity inspector.
    /// </summary>
    [Serializable]
    public class BuyMenu{
        public BuyMenuState state;
        public GameObject menuObject;
    }
    
    public BuyMenu[] menus;
    
    GameObject currentMenu;
    
    public static LakeBuyMenu get{
        get{
            return instance;
        }
    }
    
    void Awake(){
        instance = this;
    }
    
	void Start () {
        // menu default to Subscribtion
        currentState = BuyMenuState.Subscribtion;
        for(int i = 0; i < menus.Length; i++){
            if(menus[i].state == currentState){
                currentMenu = menus[i].menuObject;
                currentMenu.SetActive(true);
                break;
            }
        }
	}
    
    public void GoToState(BuyMenuState newState){
        if(newState != currentState){
            for(int i = 0; i < menus.Length; i++){
                if(menus[i].state == newState){
                    // set state
                    menus[i].menuObject.SetActive(true);
                    currentMenu.SetActive(false);
                    currentMenu = menus[i].menuObject;
                    currentState = newState;
                    break;
                }
            }
        }
    }
}
