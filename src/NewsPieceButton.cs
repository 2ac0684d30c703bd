/*
 * Switches to toState and fills the title, time and contents labels with the news entry held by
 * its parent list item.
 */
using UnityEngine;

public class NewsPieceButton : MonoBehaviour
{
    public MainMenu.MenuState toState;
    public MainMenu menu;
    public UILabel titleLabel;
    public UILabel timeLabel;
    public UILabel contentsLabel;

    void OnClick()
    {
        menu.GoToState(toState);
        NewsReponse item = transform.parent.GetComponent<NewsListItem>().newsItem;
        titleLabel.text = item.title;
        timeLabel.text = item.time;
        contentsLabel.text = item.content;
    }
}
