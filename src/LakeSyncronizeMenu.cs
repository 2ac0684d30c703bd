/*
 * Sets each listed label's text at start to the localized string its entry names.
 */
using UnityEngine;

public class LakeSyncronizeMenu : MonoBehaviour {

    public UILabelAppLocale[] Labels;

	void Start () {
        foreach (UILabelAppLocale label in Labels)
        {
            label.UILabel.text = AppLocalization.GetString(label.AppLocaleString);
        }
	}
}
