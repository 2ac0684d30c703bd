/*
 * Keeps one persistent instance that maps translation keys to strings for the device language.
 * Awake picks a language id from the system language, reads the stored welcome flag and loads any
 * cached payload. Start then fetches a fresh payload over HTTP, stores it and reloads the
 * dictionary. A payload is JSON whose translation text holds "key | value ;\r\n" entries, and
 * GetString reads the parsed result, so it needs Awake to have run first.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Net.NetworkInformation;
using System.Collections.Generic;


public class AppLocalization : MonoBehaviour
{
	public class Translation
	{
		public string translation;
		public float version;
	}

	public TweenScale noInetPopup;
	public SimplePopup popup;
	static AppLocalization 						instance 			= null;
	Dictionary<string,string> 					stringDictionary;
	bool										languageSelected	= false;
	bool 										languageLoaded		= false;
	string										languageId;
	bool 										welcomeDisplayed	= false;

	public static string GetString( string key )
	{
		string retval;
		if (instance.stringDictionary.TryGetValue(key, out retval))
			return retval;
		else if (!instance.languageLoaded) {
			Debug.LogError ("AppLocalization Error: Translation not yet loaded so you can't use it yet!" + key);
			return "Error: Local language not loaded!";
		}
		Debug.LogWarning ("AppLocalization Error: Missing translation key for: " + key);
		return "Missing: " + key;
	}
	
	public static AppLocalization get
	{
		get { return instance; }
	}

	public bool LanguageSelected
	{
		get { return languageSelected; }
	}

	public bool LanguageLoaded
	{
		get { return languageLoaded; }
	}

	public static string ServerLanguage {
		get {
			if (instance.languageId == "en")
					return "uk";//does not exist in DB but needed for Databases
			return instance.languageId;
			}
	}

	void Awake()
	{
		languageLoaded = false;
		// A later copy is destroyed at once, so the first instance keeps its dictionary across
		// scene loads.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
			//set languageSelected and languageId
			switch (Application.systemLanguage) {
			case SystemLanguage.English:
				languageId = "en";
				languageSelected = true;
				break;
			case SystemLanguage.Danish:
				languageId = "da";
				languageSelected = true;
				break;
			case SystemLanguage.Dutch:
				languageId = "nl";
				languageSelected = true;
				break;
			case SystemLanguage.German:
				languageId = "ge";
				languageSelected = true;
				break;
			// Unlisted languages fall back to English but leave languageSelected false, telling
			// callers no match was found.
			default:
				languageId = "en";
				languageSelected = false;
				break;
			}
			stringDictionary = new Dictionary<string, string> ();
			SecuredPlayerPrefs.SetSecretKey ("YOUR_SECRET_KEY");
			welcomeDisplayed = SecuredPlayerPrefs.GetBool ("welcome-displayed", false);
			// Reads the cached payload first, so strings can be used before the online fetch in
			// Start finishes.
			StartCoroutine (LoadLanguage (false));
		} else {
			DestroyImmediate (gameObject);
		}
	}
	IEnumerator Start()
	{//case to load after HTTP
		yield return StartCoroutine (LoadLanguage(true));
	}

	public void SelectLanguage(string langId)
	{
		languageSelected = true;
		languageId = langId;
	}

	void LoadTranslation(Translation localTranslation)
	{
		// The first load has nothing to clear, and later loads replace every key, so keys absent
		// from a new payload disappear.
		if(languageLoaded==true)//only clear if we want to load with already laoded keys
			stringDictionary.Clear ();
		string[] split = new string[1];
		string[] split2 = new string[1];
		split [0] = " ;\r\n";
		split2 [0] = " | ";
		// For example, "a | Hi ;\r\nb | Bye;" splits into "a | Hi" and "b | Bye;", giving a=Hi and
		// b=Bye once the trailing ';' is trimmed.
		string[] translationLines = localTranslation.translation.Split (split, StringSplitOptions.None);
		if (translationLines != null) {
			foreach (string item in translationLines) {
				if (item != null && item.Length >= 1) {
					string[] languageKeyValue = item.Split (split2, StringSplitOptions.None);
					// Text after a second " | " separator is ignored.
					if (languageKeyValue != null && languageKeyValue.Length >= 2) {
						// A key that appears twice in one payload keeps its last value.
						stringDictionary [languageKeyValue [0]] = languageKeyValue [1].TrimEnd (';');
					} else {
						Debug.LogError ("Error parsing " + languageKeyValue [0]);
					}

				}
			}
			languageLoaded = true;
		}
	}



	public IEnumerator LoadLanguage(bool attemptUpdate)
	{
		if (attemptUpdate) {
			//Loads the translations from online
			float maxWait = 10.0f;

			WWW www = new WWW ("http://lakes.example/getTranslation/?lang=" + languageId);
			// Polls every 0.1 s until the request finishes, the 10 s budget (about 100 polls) runs
			// out or the network becomes unreachable.
			while (!www.isDone && maxWait > 0 && Application.internetReachability != NetworkReachability.NotReachable) {
				yield return new WaitForSeconds (0.1f);
				maxWait -= 0.1f;
			}
			// The remaining wait is passed along, so a timeout reaches the check as a value of
			// zero or below.
			if (LakeManager.WWWHasError (www, maxWait)) {
				Debug.LogError ("error reaching server");
		} else {
			Translation wwwTranslation = JsonFx.Json.JsonReader.Deserialize<Translation> (www.text);
			// This is checked before the payload is stored, so it holds only on the first
			// successful fetch.
			if( !SecuredPlayerPrefs.HasKey("localization")){//the first time we load we should not fade
				LakeManager.Instance.FadeButtonsDenmark(true);//(there might be a keypress)
			}
				//save from online
			SecuredPlayerPrefs.SetString ("localization", www.text);
			SecuredPlayerPrefs.Save ();
			LoadTranslation (wwwTranslation);
			Debug.Log("Language Loaded from online");
			}
			// Set after any online attempt, whether it succeeded or not.
			if (welcomeDisplayed == false) {
				SecuredPlayerPrefs.SetBool ("welcome-displayed", true);
				SecuredPlayerPrefs.Save ();
			}
		}
		else if(SecuredPlayerPrefs.HasKey("localization")) {
			//Loads the last translation you started with so no Internet is needed
			Translation savedTranslation = JsonFx.Json.JsonReader.Deserialize<Translation>(SecuredPlayerPrefs.GetString("localization", string.Empty));
			// The cached text is not compared with the language chosen now.
			LoadTranslation(savedTranslation);
			Debug.Log("Language Loaded from offline");
		}
	}
}
