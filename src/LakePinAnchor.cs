using UnityEngine;

/// <summary>
/// The selected lake's pin pop-up, kept over the lake's world position.
/// </summary>
public class LakePinAnchor : MonoBehaviour
{
	public Vector3 LakeWorldPosition;

	void Update()
	{
		transform.position = LakeWorldPosition;
	}
}
