/*
 * Fills the single-lake purchase window from lake with its name, cities, size, post numbers,
 * localized labels and a fixed feature list, and shows a preview image. The current preview
 * texture is shown at once. GetLakePreview then runs with PreviewLoaded as its callback to show
 * the new one.
 */
using UnityEngine;
using System.Collections;

public class LakeSinglePurchaseMenu : MonoBehaviour {
    public UILabelAppLocale[] Labels;
    public LakePinAnchor LastLakePinButton;
    public Lake lake;
    public Texture blackTexture;
    public UITexture lakeTexture;
    public UILabel lakeTitleLabel;
    public UILabel lakePlacesLabel;
    public UILabel sizeLabel;
    public UILabel postNrLabel;
    
    public UILabel featuresLabel;
    
    public PreviewManager previewManager;


    public SimpleMenuButton backButton;

    void OnEnable () {
        LoadMenuWindow();        
    }

    

    public void PreviewLoaded()
    {
        lakeTexture.mainTexture = previewManager.PreviewTexture; 
    }

    public void LoadMenuWindow ()
    {
        lakeTexture.mainTexture = previewManager.PreviewTexture;                 
        // PreviewLoaded copies previewManager.PreviewTexture into lakeTexture again when it is
        // called.
        StartCoroutine(previewManager.GetLakePreview (lake,PreviewLoaded));
        
        StartCoroutine(SetWindowInfo());
    }

    private IEnumerator SetWindowInfo ()
    {
        lakeTitleLabel.text = lake.Name;
        lakePlacesLabel.text = lake.Cities.Replace (",",", ");
        foreach (UILabelAppLocale uiAppString in Labels) {
            uiAppString.UILabel.text = AppLocalization.GetString (uiAppString.AppLocaleString);
        }

        sizeLabel.text = lake.Size.ToString () + "ha";
         
        featuresLabel.text = "●" + " " + AppLocalization.GetString("lake_depthmap_lakepanel") + "\n" + "●" + " " + AppLocalization.GetString("lake_species_lakepanel") + "\n" + "●" + " " + AppLocalization.GetString("lake_creeks_lakepanel");
        
        postNrLabel.text = lake.PostNumbers.Replace (",", ", ");
        yield return null;
    }

    void OnDisable ()
    {
        // blackTexture stays in place while the window is closed; LoadMenuWindow replaces it on
        // the next enable.
        lakeTexture.mainTexture = blackTexture;
    }
}
