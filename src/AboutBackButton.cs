/*
 * Clicking the attached object switches the interface back to the main view.
 */
using UnityEngine;

public class AboutBackButton : MonoBehaviour
{

    void OnClick()
    {
        UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_MAIN);
    }
}
