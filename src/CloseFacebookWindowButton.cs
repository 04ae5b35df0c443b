using UnityEngine;

public class CloseFacebookWindowButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only deactivates the shared window; _type stays MESSAGE_WINDOW_FACEBOOK.
    /// </summary>
    void OnClick()
    {
        MessageWindow.GetInstance().CloseFacebookWindow();
    }
}
