using UnityEngine;

public class MessageWindowBlankClick : MonoBehaviour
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
    /// Catches clicks on the empty area so they don't reach whatever lies behind the dialog.
    /// </summary>
    void OnClick()
    {
        Debug.Log ("MessageWindowBlankClick  enter");
    }
}
