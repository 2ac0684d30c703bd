/*
 * Fills the lake details window from the assigned Lake: title, cities, favourite state, fish list,
 * creeks, size and depth. Opening the window destroys the lake height markers through LakeManager,
 * and closing it loads them again. LoadMenuWindow refills the window for a new lake and keeps or
 * removes the markers depending on the main menu's state.
 */
using UnityEngine;
using System.Collections;

public class LakeInfoMenu : MonoBehaviour {
    public UILabelAppLocale[] Labels;
    public LakePinAnchor LastLakePinButton;
    public Lake lake;
    public UILabel lakeTitleLabel;
    public UILabel lakePlacesLabel;
    public UILabel CreeksInLabel;
    public UILabel CreeksOutLabel;
    public UILabel FishLabel;
    public UILabel sizeLabel;
    public UILabel depthLabel;
    /// <summary>
    /// Both its current and starting checked state are set from IsFavorite each time SetWindowInfo
    /// runs.
    /// </summary>
    public UICheckbox lakeFavorittedCheckbox;

    public SimpleMenuButton backButton;

    void OnEnable () {
        StartCoroutine(SetWindowInfo());
        LakeManager.Instance.DestroyLakeHeightMakers();
    }



    void OnDisable ()
    {
        LakeManager.Instance.LoadLakeHeightMakers();
    }

    /// <summary>
    /// The favourite checkbox's message: sets or clears the lake as a favourite.
    /// </summary>
    void OnActivate (bool isChecked)
    {
        lake.SetFavorite (isChecked);
    }



    public void LoadMenuWindow ()
    {
        // Markers are kept only while the main menu shows the map; in every other state they are
        // removed.
        if(MainMenu.Instance.state == MainMenu.MenuState.MapDisplay)
            LakeManager.Instance.LoadLakeHeightMakers();
        else
            LakeManager.Instance.DestroyLakeHeightMakers();
        StartCoroutine(SetWindowInfo());
    }

    /// <summary>
    /// All the work happens before the single yield, so the labels are filled within the
    /// StartCoroutine call itself.
    /// </summary>
    private IEnumerator SetWindowInfo ()
    {
        lakeTitleLabel.text = lake.Name;
        lakePlacesLabel.text = lake.Cities.Replace (",",", ");
        if (lake.IsFavorite ()) {
            lakeFavorittedCheckbox.isChecked = true;
            lakeFavorittedCheckbox.startsChecked = true;
        } else {
            lakeFavorittedCheckbox.isChecked = false;
            lakeFavorittedCheckbox.startsChecked = false;
        }

        // Making the fish string

        string fishText = string.Empty;
        int count = 0;
        // Apart from the first and the last, every fourth fish ends with a line break. Three fish
        // a, b, c give "A, b, " followed by the localized "and" word and "c". The fourth of six
        // fish ends its line with ",\n".
        foreach (string fiskKey in lake.FishKeyWordsInDanish) {

            count++;
            // The last of several fish gets the "and" form; a one-fish lake gets only its
            // capitalized name.
            if(count == lake.FishKeyWordsInDanish.Length && count > 1)
                fishText += AppLocalization.GetString("lake_and_fish_lakeinfo") + " " + AppLocalization.GetString("fish_"+fiskKey.ToLower());
            else if(count == 1)
                fishText += (AppLocalization.GetString("fish_"+fiskKey.ToLower())[0]).ToString().ToUpper() + AppLocalization.GetString("fish_"+fiskKey.ToLower()).Substring(1)+(count == lake.FishKeyWordsInDanish.Length ? "" : ", ");
            else if(count % 4 == 0)
                fishText += AppLocalization.GetString("fish_"+fiskKey.ToLower())+",\n";            
            else
                fishText += AppLocalization.GetString("fish_"+fiskKey.ToLower())+", ";
        }

        FishLabel.text = fishText;

        foreach (UILabelAppLocale uiAppString in Labels) {
            uiAppString.UILabel.text = AppLocalization.GetString (uiAppString.AppLocaleString);
        }

        CreeksInLabel.text = lake.CreeksIn.Replace (",", ", ");
        CreeksOutLabel.text = lake.CreeksOut.Replace (",", ", ");
         
        // The size is shown with "ha" straight after the number, the depth with " m".
        sizeLabel.text = lake.Size.ToString () + "ha";
        depthLabel.text = lake.MaxDepth.ToString () + " m";
           
        yield return null;
    }
}
