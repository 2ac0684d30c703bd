using UnityEngine;
using System.Collections;

/// <summary>
/// The user's GPS position on the map. The marker is placed within the GPS bounds last set, the
/// open lake's or Denmark's, mapped onto the world area of that map.
/// </summary>
public class GetLocation : MonoBehaviour
{
	static GetLocation instance;

	public GameObject positionMarker;
	public float denmarkLowerLeftLat = 54.5f;
	public float denmarkLowerLeftLong = 8f;
	public float denmarkUpperRightLat = 57.8f;
	public float denmarkUpperRightLong = 12.7f;
	/// <summary>
	/// Half the width (x) and depth (z) of the world area each map covers: Denmark first, then
	/// one per LayoutType.
	/// </summary>
	public Vector3[] mapHalfSizes;

	float lowerLeftLat, lowerLeftLong, upperRightLat, upperRightLong;
	Vector3 halfSize;
	bool hasFix;

	public static GetLocation Instance
	{
		get { return instance; }
	}

	public bool IsGPSActive
	{
		get { return hasFix && Input.location.status == LocationServiceStatus.Running; }
	}

	void Awake()
	{
		instance = this;
		GoBackToDenmark();
	}

	void Start()
	{
		StartCoroutine(GetPostion(false));
	}

	/// <summary>
	/// Starts the location service and waits up to 20 s for a fix. A user with location off gets
	/// no marker.
	/// </summary>
	public IEnumerator GetPostion(bool restart)
	{
		if (!Input.location.isEnabledByUser)
			yield break;
		if (restart || Input.location.status != LocationServiceStatus.Running)
			Input.location.Start();
		float maxWait = 20f;
		while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
		{
			yield return new WaitForSeconds(0.5f);
			maxWait -= 0.5f;
		}
		hasFix = Input.location.status == LocationServiceStatus.Running;
	}

	public void GoToLakeLayout(LayoutType layout, float lowerLeftLat, float lowerLeftLong, float upperRightLat, float upperRightLong)
	{
		SetBounds(mapHalfSizes[1 + (int)layout], lowerLeftLat, lowerLeftLong, upperRightLat, upperRightLong);
	}

	public void GoBackToDenmark()
	{
		SetBounds(mapHalfSizes[0], denmarkLowerLeftLat, denmarkLowerLeftLong, denmarkUpperRightLat, denmarkUpperRightLong);
	}

	void SetBounds(Vector3 size, float llLat, float llLong, float urLat, float urLong)
	{
		halfSize = size;
		lowerLeftLat = llLat;
		lowerLeftLong = llLong;
		upperRightLat = urLat;
		upperRightLong = urLong;
	}

	/// <summary>
	/// The marker shows only on a map, the Denmark map or an open lake's, and only when the
	/// position lies within its bounds.
	/// </summary>
	void Update()
	{
		bool show = false;
		if (IsGPSActive && (LakeManager.Instance.Denmark.activeSelf || LakeManager.Instance.CurrentLake != null))
		{
			LocationInfo location = Input.location.lastData;
			float u = (location.longitude - lowerLeftLong) / (upperRightLong - lowerLeftLong);
			float v = (location.latitude - lowerLeftLat) / (upperRightLat - lowerLeftLat);
			show = u >= 0 && u <= 1 && v >= 0 && v <= 1;
			positionMarker.transform.position = new Vector3((u * 2f - 1f) * halfSize.x, 0f, (v * 2f - 1f) * halfSize.z);
		}
		if (positionMarker.activeSelf != show)
			positionMarker.SetActive(show);
	}
}
