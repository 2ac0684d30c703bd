/*
 * Loads a lake's preview image into loadedTexture, reading a copy cached on disk when one is
 * listed and downloading it when none is listed or the lake's preview URL has changed. The list of
 * cached previews, each a URL and a lake id, is read from SecuredPlayerPrefs in Start and written
 * back after every successful download. GetLakePreview must run as a coroutine after Start; its
 * callback fires once the texture is set, which can happen twice when a cached image is shown and
 * then replaced.
 */
using System.IO;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using JsonFx.Json;

public class PreviewManager : MonoBehaviour
{
	public Texture loadedTexture;
	private WWW www;
	public List<SavedPreview>savedPreviews;
	public Texture defaultTexture;
	/// <summary>
	/// Seconds a download may take before it is abandoned; it is polled in 0.1 s steps, so 7 gives
	/// about 70 waits.
	/// </summary>
	public float GetPreviewMaxWait = 7f; 
	public Texture PreviewTexture
	{
		get
		{
			return loadedTexture;
		}
	}
	
	void Start()
	{
		loadedTexture = defaultTexture;
		savedPreviews = new List<SavedPreview>();
		// A missing key yields an empty string; a null result leaves the list empty.
		SavedPreview[] loadedSavedPreviews = JsonFx.Json.JsonReader.Deserialize<SavedPreview[]>(SecuredPlayerPrefs.GetString("saved-previews", string.Empty));
		if (loadedSavedPreviews != null)
			foreach (SavedPreview p in loadedSavedPreviews)
				savedPreviews.Add (p);
	}
	
	public IEnumerator GetLakePreview(Lake lake, Action completeCallback)
	{
		bool foundLakePreview = false;
		SavedPreview foundPreview = null;
		foreach (SavedPreview savedPreview in savedPreviews)
		{
			if (savedPreview.lakeId == lake.Id)
			{
				foundLakePreview = true;
				foundPreview = savedPreview;
				// Built from the same lake id and file name as the save path in GetLakeTextureWWW,
				// so this reads the file written for that URL. It is polled every frame with no
				// time limit.
				www = new WWW("file://"+LakeManager.Instance.GetSavedFilePath(lake.Id, LakeManager.Instance.GetOnlineFileName(savedPreview.url)));
				while (!www.isDone)
					yield return null;
				
				loadedTexture = www.texture;
				completeCallback();
			}
		}
		// Doesn't have preview, get it
		if (!foundLakePreview)
		{
			StartCoroutine(GetLakeTextureWWW(lake, completeCallback));
		}
		// If different preview images, update it
		else if (foundPreview.url != lake.PreviewImageURL)
		{
			StartCoroutine(GetLakeTextureWWW(lake, completeCallback, foundPreview));
		}
		
		yield return null;
	}
	
	IEnumerator GetLakeTextureWWW(Lake lake, Action completeCallback, SavedPreview oldPreview = null)
	{
			WWWForm form = new WWWForm ();
			form.AddField ("hello", "server");
			Hashtable headers = form.headers;
			headers ["Authorization"] = "Basic " + System.Convert.ToBase64String (Encoding.ASCII.GetBytes ("PREVIEW_USER:PREVIEW_PASSWORD"));

			Debug.Log(lake.PreviewImageURL);
			// Sending form data makes this a POST, which carries the Authorization header.
			www = new WWW (lake.PreviewImageURL, form.data, headers);
			float maxWait = GetPreviewMaxWait;
			while (!www.isDone && maxWait > 0 && Application.internetReachability!=NetworkReachability.NotReachable)
			{
			yield return new WaitForSeconds(0.1f);
			maxWait -= 0.1f;
			}
		// maxWait is passed on with whatever is left of the wait.
		if (!LakeManager.WWWHasError(www, maxWait))
		{
			loadedTexture = www.texture;
			// The callback runs before the file is written, so the image shows without waiting on
			// the disk.
			completeCallback();
			string fileName = LakeManager.Instance.GetOnlineFileName(lake.PreviewImageURL);
			string savePath = LakeManager.Instance.GetSavedFilePath(lake.Id, fileName);
			string lakePath = Path.Combine(Application.persistentDataPath, lake.Id.ToString());
			if (!Directory.Exists(lakePath))
				Directory.CreateDirectory(lakePath);
			
			File.WriteAllBytes(savePath, www.bytes);
			SavedPreview newPreview = new SavedPreview();
			newPreview.url = lake.PreviewImageURL;
			newPreview.lakeId = lake.Id;
			// Drops the entry for the old URL so the saved list does not keep it next to the new
			// one.
			if (oldPreview != null)
				savedPreviews.Remove(oldPreview);
			savedPreviews.Add(newPreview);
			// Save
			SecuredPlayerPrefs.SetString("saved-previews", JsonFx.Json.JsonWriter.Serialize(savedPreviews));
			SecuredPlayerPrefs.Save();
		}
		else if (oldPreview == null) // No kind of preview found
		{
			// When there is an old preview, a failed download keeps the cached texture and calls
			// no callback.
			loadedTexture = defaultTexture;
			completeCallback();
		}
			yield return null;
	
	}
}
