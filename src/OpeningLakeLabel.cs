/*
 * Puts the localized "opening_lake" string on this object's UILabel when it starts.
 */
using UnityEngine;

public class OpeningLakeLabel : MonoBehaviour {
		void Start () {
			GetComponent<UILabel>().text = AppLocalization.GetString("opening_lake");
		}
}
