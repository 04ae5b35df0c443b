/*
 * Gives its object a click handler, but the handler's body is empty, so a click changes nothing.
 */
using UnityEngine;

public class GameHelpButton : MonoBehaviour
{
    void OnClick()
    {
    }
}
