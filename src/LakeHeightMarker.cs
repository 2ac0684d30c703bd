using UnityEngine;

/// <summary>
/// A depth label on the lake map, kept over its world position. LakeManager clones the template
/// once per marker.
/// </summary>
public class LakeHeightMarker : MonoBehaviour
{
	public Vector3 LakeWorldPosition;
	public UILabel depthLabel;

	void Update()
	{
		transform.position = LakeWorldPosition;
	}

	public void SetText(string depth)
	{
		gameObject.SetActive(true);
		depthLabel.text = depth + " m";
	}

	public void ChangeToColor(Color color)
	{
		depthLabel.color = color;
	}

	/// <summary>
	/// Stops the marker's tween and hides it, for when the lake view closes.
	/// </summary>
	public void StopAnimating()
	{
		TweenScale tween = GetComponent<TweenScale>();
		if (tween != null)
			tween.enabled = false;
		gameObject.SetActive(false);
	}
}
