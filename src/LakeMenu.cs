using UnityEngine;

/// <summary>
/// The menu of one lake. Its lake is set before the menu opens, and it hands the lake on to the
/// lake info page.
/// </summary>
public class LakeMenu : MonoBehaviour
{
	public Lake lake;
	public SimpleMenuButton backButton;
	public LakePinAnchor LastLakePinButton;
	public LakeInfoMenu infoMenu;
	public UILabel titleLabel;

	void OnEnable()
	{
		titleLabel.text = lake.Name;
		infoMenu.lake = lake;
	}
}
