/*
 * Passes a click on this object to LakeManager.Instance.DisplayLakeToggle.
 */
using UnityEngine;

public class CloseLakeInfo : MonoBehaviour {

    void OnClick ()
    {
        LakeManager.Instance.DisplayLakeToggle();
    }
}
