/*
 * Hides this button's parent object when clicked, closing its panel.
 */
using UnityEngine;

public class CodeOkButton : MonoBehaviour {
    
    void OnClick(){
        this.transform.parent.gameObject.SetActive(false);  
    }
}
