/*
 * Keeps this sprite showing the parent button's normal sprite at its first-enable scale,
 * reapplying both on every enable and again 0.2 seconds later.
 */
using UnityEngine;
using System.Collections;

public class FixSprite : MonoBehaviour {
	Vector3 size;
	string mySpriteName;
	bool firstRun = true;
	// Use this for initialization
	
	void Awake () {
		mySpriteName = transform.parent.GetComponent<UIImageButton>().normalSprite;
	}
	void Start() {
		GetComponent<UISprite>().spriteName = mySpriteName;
	}

	void OnEnable () {
		// The scale is recorded only on the first enable, so each later enable restores that
		// original size.
		if ( firstRun ) {
			size = transform.localScale;
			firstRun = false;
		}
		GetComponent<UISprite>().spriteName = mySpriteName;
		transform.localScale = size;
		StartCoroutine ( delayedFix() );
	}

	IEnumerator delayedFix () {
		yield return new WaitForSeconds ( 0.2f );
		GetComponent<UISprite> ().spriteName = mySpriteName;
	}
}
