/*
 * Turns the two server responses about a lake into one Lake object that the menus, search and
 * purchase code share. The constructor fills the summary fields and builds lowercase search
 * keywords from a ShortLakeResponse. FillMeUp later adds the detail fields from a LongLakeResponse
 * with the same id. Purchase and favourite flags live in SecuredPlayerPrefs under "bought-" and
 * "fav-" plus the lake Id, and each change is also reported to LakeManager.Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

/// <summary>
/// One height marker as it appears in the JSON text of LongLakeResponse.height_markers: a position
/// in X, Y, Z and a depth label in D.
/// </summary>
public class HeightMarker
{
	public float X;
	public float Y;
	public float Z;
	public string D;
}

[System.Serializable]
public class UnityHeightMarker
{
	public Vector3 Position;
	public string Depth;
	
	public UnityHeightMarker(HeightMarker marker)
	{
		Position = new Vector3(marker.X, marker.Y, marker.Z);
		Depth = marker.D;
	}
}

/// <summary>
/// Lake starts out holding only the summary fields, and FillMeUp later adds the detail fields.
/// </summary>
[System.Serializable]
public class Lake
{
	/// <summary>
	/// Set only by FillMeUp, so it keeps its default until the detail data has been applied.
	/// </summary>
	public LayoutType Layout;
	/// <summary>
	/// Filled only by the ShortLakeResponse constructor; CheckKey reads it, so a Lake made with the
	/// empty constructor has a null list here.
	/// </summary>
	public List<string> Keywords;
	
	//=======Short========
	public int Id;
	public LakeVersion Version;
	public Vector3 WorldPosition;
	public string Name;
	public string PostNumbers;
	public string PreviewImageURL;
	
	//=======Long=========
	public string AirphotoImageURL0;
	public string AirphotoImageURL1;
	public string AirphotoImageURL2;
	public string AirphotoImageURL3;
	public string ScreenMapImageURL0;
	public string ScreenMapImageURL1;
	public string ScreenMapImageURL2;
	public string ScreenMapImageURL3;
	public string ModelURL;
	public float MaxDepth;
	public string Cities;
	/// <summary>
	/// The first city in Cities, used where a single city name is wanted.
	/// </summary>
	public string SimpleCityString;
	public List<UnityHeightMarker> HeightMarkers;
	public string CreeksOut;
	public string CreeksIn;
	/// <summary>
	/// x holds longitude and y holds latitude, in the reverse of the usual "lat, long" order.
	/// </summary>
	public Vector2 GPSLowerLeftLongLat;
	public Vector2 GPSUpperRightLongLat;
	public float Size;
	public string[] FishKeyWordsInDanish;
	public string OtherInfoDu;
	public string OtherInfoEn;
	public string OtherInfoDk;
	public string OtherInfoDe;
	public string ContactPhone;
	public string ContactLink;

	public Lake()
	{
	}
	
	/// <summary>
	/// Copies the summary fields and builds the keyword list that CheckKey searches; cities and
	/// postNums must be non-null comma-separated strings.
	/// </summary>
	public Lake (ShortLakeResponse shortlake)
	{
		Id = shortlake.id;
		WorldPosition = new Vector3(shortlake.uPosX, shortlake.uPosY, shortlake.uPosZ);
		Name = shortlake.name;
		PostNumbers = shortlake.postNums;
		Cities = shortlake.cities;
		// With cities "A,B", SimpleCityString becomes "A"; with no comma it is the whole string.
		if (Cities.Contains(","))
		{
			SimpleCityString = Cities.Split(',')[0];
		}
		else
		{
			SimpleCityString = shortlake.cities;
		}
		PreviewImageURL = shortlake.prv;
		Size = shortlake.size;
		// Keywords hold the lowercase name, then each comma-separated city and each post number,
		// all in lowercase.
		Keywords = new List<string>();
		Keywords.Add(this.Name.ToLower());
		string[] tempCities = this.Cities.Split(',');
		foreach (string city in tempCities)
		{
			Keywords.Add(city.ToLower());
		}
		string[] postNums = this.PostNumbers.Split(',');
		foreach (string post in postNums)
		{
			Keywords.Add(post.ToLower());
		}
	}
	
	/// <summary>
	/// Case-insensitive prefix match against any keyword: key "AB" matches keyword "abc". An empty
	/// key matches as soon as there is at least one keyword.
	/// </summary>
	public bool CheckKey(string key)
	{
		foreach (string keyword in this.Keywords)
		{
			if (keyword.StartsWith(key.ToLower()))
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Reads only the per-lake bought flag; ShortLakeResponse.UserHasLake also counts a period
	/// purchase.
	/// </summary>
	public bool UserHasLake
	{
		get
		{
			return SecuredPlayerPrefs.GetBool("bought-" + Id, false);
		}
	}
	
	/// <summary>
	/// The check keeps a lake that is already bought from being added to LakeManager's bought list
	/// a second time.
	/// </summary>
	public void BuyLake()
	{
		if (!UserHasLake)
		{
			SecuredPlayerPrefs.SetBool("bought-" + Id, true);
			SecuredPlayerPrefs.Save();
			LakeManager.Instance.AddLakeToBought(this);
		}
	}
	
	public bool IsFavorite()
	{
		return SecuredPlayerPrefs.GetBool("fav-" + Id, false);
	}
	/// <summary>
	/// Writes and notifies LakeManager on every call, even when the flag already has that value.
	/// </summary>
	public void SetFavorite(bool favorite)
	{
		if (favorite)
		{
			SecuredPlayerPrefs.SetBool("fav-" + Id, true);
			SecuredPlayerPrefs.Save();
			LakeManager.Instance.AddLakeToFavorites(this);
		}
		else
		{
			SecuredPlayerPrefs.SetBool("fav-" + Id, false);
			SecuredPlayerPrefs.Save();
			LakeManager.Instance.RemoveFavorite(this);
		}
	}
	
	/// <summary>
	/// Applies the detail response only when its id matches this lake. A null or mismatched
	/// response is logged, and the lake is left unchanged.
	/// </summary>
	public void FillMeUp(LongLakeResponse longLake)
	{
		if (longLake != null)
		{
			if (longLake.id == this.Id)
			{
				// "SQ" gives Square and "TL" gives Tall; "WD" and any other code, null included,
				// give Wide.
				switch (longLake.lake_type)
				{
					case "SQ":
					{
						this.Layout = LayoutType.Square;
						break;
					}
					case "TL":
					{
						this.Layout = LayoutType.Tall;
						break;
					}
					case "WD":
					default:
					{
						this.Layout = LayoutType.Wide;
						break;
					}
				}
				
				this.OtherInfoDu = longLake.other_info_du;
				this.OtherInfoEn = longLake.other_info_en;
				this.OtherInfoDk = longLake.other_info_dk;
				this.OtherInfoDe = longLake.other_info_de;
				this.ContactPhone = longLake.contact_phone;
				// A missing version counts as Version1, while a value other than "V1" or "V2"
				// leaves Version as it was.
				if (longLake.lake_version != null)
				{
					if (longLake.lake_version == "V1")
						this.Version = LakeVersion.Version1;
					else if (longLake.lake_version == "V2")
						this.Version = LakeVersion.Version2;
				}
				else
					this.Version = LakeVersion.Version1;

				this.ContactLink = longLake.contact_link;
				// The list is rebuilt on each call, so refilling does not add duplicate markers;
				// if the JSON yields null, the list stays empty.
				HeightMarkers = new List<UnityHeightMarker>();

				HeightMarker[] markers = JsonReader.Deserialize<HeightMarker[]>(longLake.height_markers);

				if (markers != null)
				{
					foreach (HeightMarker marker in markers)
					{
						HeightMarkers.Add(new UnityHeightMarker(marker));
					}
				}

				this.CreeksOut = longLake.creeks_out;
				this.CreeksIn = longLake.creeks_in;
				this.GPSLowerLeftLongLat = new Vector2(longLake.gps_lowerleft_long, longLake.gps_lowerleft_lat);
				this.GPSUpperRightLongLat = new Vector2(longLake.gps_upperright_long, longLake.gps_upperright_lat);
				this.AirphotoImageURL0 = longLake.air0;
				this.AirphotoImageURL1 = longLake.air1;
				this.AirphotoImageURL2 = longLake.air2;
				this.AirphotoImageURL3 = longLake.air3;
				this.ScreenMapImageURL0 = longLake.scr0;
				this.ScreenMapImageURL1 = longLake.scr1;
				this.ScreenMapImageURL2 = longLake.scr2;
				this.ScreenMapImageURL3 = longLake.scr3;
				this.MaxDepth = longLake.depth;
				this.ModelURL = longLake.model;
				this.FishKeyWordsInDanish = longLake.lake_fish;

			}
			else
			{
				Debug.LogError("Lakemanager tried to fill me with the wrong lake! Im lake " + this.Id + " attempted to be filled with " + longLake.id);
			}
		}
		else
		{
			Debug.LogError("Lakemanager tried to fill me with a null lake response! Im lake " + this.Name);
		}
	}
}
