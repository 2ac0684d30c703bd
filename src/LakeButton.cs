using UnityEngine;

/// <summary>
/// A search result row. A click selects its lake on the map, as the lake's pin does.
/// </summary>
public class LakeButton : MonoBehaviour
{
	public Lake lake;
	public DisplayLakes lakeDisplayer;

	void OnClick()
	{
		foreach (SmallLakePinButton pin in lakeDisplayer.GetComponentsInChildren<SmallLakePinButton>())
		{
			if (pin.lake == lake)
				pin.SendMessage("OnClick");
		}
	}
}
