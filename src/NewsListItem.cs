/*
 * Holds the news entry that a list item shows, for its child button to read.
 */
using UnityEngine;

public class NewsListItem : MonoBehaviour {

    public NewsReponse newsItem;

}
