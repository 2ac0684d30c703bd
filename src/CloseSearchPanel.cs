/*
 * On click, deselects the manager's search button, then calls SearchButtonAnimDone(false) on that
 * button's search script.
 */
using UnityEngine;

public class CloseSearchPanel : MonoBehaviour {

    void OnClick ()
    {
        LakeManager.Instance.searchButton.DeSelect();
        LakeManager.Instance.searchButton.searchScript.SearchButtonAnimDone(false);
    }
}
