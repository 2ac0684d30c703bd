/*
 * Keeps a sliced background sprite and its collider as wide as a label's displayed text plus
 * xOffset.
 */
using UnityEngine;

public class UILakeSprite : MonoBehaviour {
	
	public UILabel textToMatch;
	public UISprite slicedTexture;
	
	public float yOffset;
	public float xOffset;

	public Lake lake;

	BoxCollider boxCollider;

	void Start() {
		boxCollider = GetComponent<BoxCollider>();
	}

	/// <summary>
	/// Runs on every GUI event, so the width follows the text whenever the label changes.
	/// </summary>
	void OnGUI () {

		Vector3 textScale = textToMatch.transform.localScale;

		Vector3 labelToTextRelation = textToMatch.relativeSize;

		Vector3 outputVec = slicedTexture.transform.localScale;
		
		// Displayed width is the label's scale times its relative size; a scale of 20 and relative
		// width 5 with xOffset 10 gives 110.
		outputVec.x = (textScale.x * labelToTextRelation.x) + xOffset;
		
		slicedTexture.transform.localScale = outputVec;
		boxCollider.size = outputVec;
	}
}
