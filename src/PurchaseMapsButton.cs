using UnityEngine;

public class PurchaseMapsButton : MonoBehaviour {

    void Start()
    {
#if UNITY_ANDROID
        gameObject.SetActive(false);
#endif
    }

    void Update()
    {
#if UNITY_IPHONE
        transform.localPosition = new Vector3(transform.localPosition.x, MobileNotchChecker.menuOffset, 0);
#endif
    }

}
