using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The lake pins on the Denmark map: one SmallLakePinButton per lake, cloned from the template.
/// </summary>
public class DisplayLakes : MonoBehaviour
{
	public enum PanelDisplayState
	{
		none,
		search
	}

	public SmallLakePinButton pinTemplate;
	public LakePinButton pinButton;
	public SmallLakePinButton lastSmallPinButton;
	public Lake displayingLake;

	PanelDisplayState panelState = PanelDisplayState.none;
	List<SmallLakePinButton> pins = new List<SmallLakePinButton>();

	void BuildPins()
	{
		if (pins.Count == LakeManager.Instance.Lakes.Count)
			return;
		foreach (SmallLakePinButton pin in pins)
			NGUITools.Destroy(pin.gameObject);
		pins.Clear();
		foreach (Lake lake in LakeManager.Instance.Lakes)
		{
			GameObject go = NGUITools.AddChild(pinTemplate.transform.parent.gameObject, pinTemplate.gameObject);
			go.name = lake.Name;
			go.transform.position = lake.WorldPosition;
			SmallLakePinButton pin = go.GetComponent<SmallLakePinButton>();
			pin.lake = lake;
			pins.Add(pin);
		}
	}

	public void StartDisplaying()
	{
		BuildPins();
		foreach (SmallLakePinButton pin in pins)
			pin.gameObject.SetActive(true);
	}

	public void StopDisplaying()
	{
		SetPanel(PanelDisplayState.none);
		foreach (SmallLakePinButton pin in pins)
			pin.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows only the pins of the given lakes, as the search found them.
	/// </summary>
	public void DisplayTheseLakes(List<Lake> lakes)
	{
		BuildPins();
		foreach (SmallLakePinButton pin in pins)
			pin.gameObject.SetActive(lakes.Contains(pin.lake));
	}

	/// <summary>
	/// Switches between no panel and the search panel: leaving the search closes it, and either
	/// way the open pin closes.
	/// </summary>
	public void SetPanel(PanelDisplayState state)
	{
		if (state == PanelDisplayState.none && panelState == PanelDisplayState.search)
			LakeManager.Instance.DisableButtonMenus();
		panelState = state;
		if (pinButton.IsActive)
			pinButton.DeSelect();
	}
}
