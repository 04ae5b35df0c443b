using UnityEngine;

public class MyTapjoyOfferwallButton : MonoBehaviour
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
    /// NGUI sends OnClick; this fails with an exception if the Tapjoy script hasn't run Start yet.
    /// </summary>
    void OnClick()
    {
        MusicManager.GetInstance().PlayButtonClickSound();
        MyTapjoyEventScript.GetInstance().ShowOfferWall();
    }
}
