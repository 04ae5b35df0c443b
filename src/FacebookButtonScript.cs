using UnityEngine;

public class FacebookButtonScript : MonoBehaviour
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
    /// Closes any regular message window first.
    /// </summary>
    void OnClick()
    {
        MessageWindow.GetInstance().ShowFacebookWindow();
    }
}
