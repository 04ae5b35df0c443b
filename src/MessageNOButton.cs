/*
 * On click, logs a line and closes the current message dialog.
 */
using UnityEngine;


public class MessageNOButton : MonoBehaviour
{

    void OnClick()
    {
        Debug.Log("MessageOKButton  enter");

        MessageWindow.GetInstance().Hide();
    }
}
