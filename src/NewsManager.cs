/*
 * Downloads the news list, shows it as a scrolling list and caches it for offline use. Start
 * localizes the title, scales the template item and starts loadNews. On success the JSON is shown
 * and its raw text is saved under "news"; on failure the saved copy is shown if there is one.
 * FillNews reuses the scene's template object for the first item and clones it for each further
 * item.
 */
using UnityEngine;
using System.Collections;
using System;
using JsonFx.Json;

/// <summary>
/// One news entry; time must have at least three dash-separated parts, because FillNews reads parts
/// 0 to 2.
/// </summary>
public class NewsReponse
{
	public string content;
	public string title;
	public int id;
	public string time;
}

public class NewsManager : MonoBehaviour
{
	public GameObject newsPrefab;
	public UILabel menuTitleLabel;

	void Start ()
	{
		menuTitleLabel.text = AppLocalization.GetString("news_menu_title");
		newsPrefab.transform.FindChild("Background").GetComponent<ScaleLakeItem>().ScaleItemForScreen();
		StartCoroutine(loadNews());
	}

	IEnumerator loadNews()
	{
		float maxWait = 5f;
		WWW www = new WWW("http://news.mapservice.example/getNews/?lang=" + AppLocalization.ServerLanguage);
		// Polls every 0.1 s for at most about 5 s, and stops early once the device reports no
		// network.
		while(!www.isDone && maxWait > 0 && Application.internetReachability != NetworkReachability.NotReachable)
		{
			yield return new WaitForSeconds(0.1f);
			maxWait -= 0.1f;
		}
		
		if (!LakeManager.WWWHasError(www, maxWait))
		{	
			NewsReponse[] wwwResponses = JsonReader.Deserialize<NewsReponse[]>(www.text);
			FillNews(wwwResponses);
			SecuredPlayerPrefs.SetString("news", www.text);
			SecuredPlayerPrefs.Save();
		}
		else if (SecuredPlayerPrefs.HasKey("news"))
		{
			NewsReponse[] savedResponses = JsonReader.Deserialize<NewsReponse[]>(SecuredPlayerPrefs.GetString("news", "[]"));
			FillNews(savedResponses);
		}
		// Runs whether or not news was loaded, so the grid lays out whatever items exist.
		GetComponentInChildren<NewsGrid>().Reposition();
	}

	void FillNews(NewsReponse[] newsResponses)
	{
		int i = 0;
		foreach (NewsReponse newsResponse in newsResponses)
		{
			if (i == 0)
			{
				newsPrefab.SetActive(true);
				// The preview shows at most the first 60 characters followed by "...", even when
				// the text is shorter.
				newsPrefab.transform.FindChild("ContentsLabel").GetComponent<UILabel>().text = newsResponse.content.Substring(0, Mathf.Min(60, newsResponse.content.Length)) + "...";
				newsPrefab.transform.FindChild("TitleLabel").GetComponent<UILabel>().text = newsResponse.title;
				newsPrefab.transform.FindChild("TimeLabel").GetComponent<UILabel>().text = "(" + newsResponse.time + ")";
				newsPrefab.GetComponent<NewsListItem>().newsItem = newsResponse;
				// The object is named with the three time parts in reverse order, so "a-b-c"
				// becomes "c-b-a".
				newsPrefab.name = newsResponse.time.Split('-')[2] + "-" + newsResponse.time.Split('-')[1] + "-" + newsResponse.time.Split('-')[0];
			}
			else
			{
				// Clones the template under the same parent, so every item ends up in the same
				// grid.
				GameObject g = NGUITools.AddChild(newsPrefab.transform.parent.gameObject, newsPrefab);
				g.transform.FindChild("ContentsLabel").GetComponent<UILabel>().text = newsResponse.content.Substring(0, Mathf.Min(60, newsResponse.content.Length)) + "...";
				g.transform.FindChild("TitleLabel").GetComponent<UILabel>().text = newsResponse.title;
				g.transform.FindChild("TimeLabel").GetComponent<UILabel>().text = "(" + newsResponse.time + ")";
				g.GetComponent<NewsListItem>().newsItem = newsResponse;
				g.name = newsResponse.time.Split('-')[2] + "-" + newsResponse.time.Split('-')[1] + "-" + newsResponse.time.Split('-')[0];
			}
			
			i++;
		}
	}
}
