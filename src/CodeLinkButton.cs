/*
 * Opens a fixed external web page when clicked.
 */
using UnityEngine;

public class CodeLinkButton : MonoBehaviour
{
     void OnClick(){
         Application.OpenURL("http://angling-clubs.example/alle-foreninger");
     }
}
