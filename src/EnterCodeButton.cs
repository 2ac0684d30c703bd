/*
 * Opens the code panel and refills its localized texts on every click, so the input is reset to
 * the default text each time.
 */
using UnityEngine;

public class EnterCodeButton : MonoBehaviour {

    public GameObject codeMenu;
    public UILabel textLabel;
    public UIInput inputTextLabel;
    public UILabel buttonLabel;

    void OnClick(){
        codeMenu.SetActive(true);
        textLabel.text = AppLocalization.GetString("code-display-text");  
        inputTextLabel.text = AppLocalization.GetString("code-input-text");
        buttonLabel.text = AppLocalization.GetString("code-usebutton-text");
    }
}
