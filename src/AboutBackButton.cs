using UnityEngine;

public class AboutBackButton : MonoBehaviour
{

    /// <summary>
    /// Goes back to the UIManager view with index 1.
    /// </summary>
    void OnClick()
    {
        UIManager.GetInstance().ShowView(1);
    }
}
