using UnityEngine;


public class MessageOKButton : MonoBehaviour
{

    void OnClick()
    {
        Debug.Log("MessageOKButton  enter");

        MusicManager.GetInstance().PlayButtonClickSound();

        MessageWindow.GetInstance().Hide();

        if (MessageWindow.GetInstance().Type == MessageWindow.MESSAGE_WINDOW_NEW_GAME_CONFIRM)
        {
            UserManager.GetInstance().Stage = 1;

            if (UserManager.GetInstance().Stage % 8 == 1)
            {
                UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_MAP);
            }
            else { 
            UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_LEVEL);
            }
        }
        else if (MessageWindow.GetInstance().Type == MessageWindow.MESSAGE_WINDOW_BUY_CORNS_CONFIRM)
        {
            UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_SHOP);
        } else if (MessageWindow.GetInstance().Type == MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME)
        {
            MessageWindow.GetInstance().PurchaseGoldCorns();
        } else if (MessageWindow.GetInstance().Type == MessageWindow.MESSAGE_WINDOW_CUSTOMER_REVIEW)
        {
            UserManager.GetInstance().NotifiedForReview = true;

            Application.OpenURL("market://details?id=com.free.jewel.legend");
        }
        else if (MessageWindow.GetInstance().Type == MessageWindow.MESSAGE_WINDOW_WATCH_VIDEO)
        {
        }
        else if (MessageWindow.GetInstance().Type == MessageWindow.MESSAGE_WINDOW_SJQ2)
        {
#if UNITY_ANDROID
		Application.OpenURL("market://details?id=com.free.jewel.legend2");
#endif
        }
        else if (MessageWindow.GetInstance().Type == MessageWindow.MESSAGE_WINDOW_QUIT_GAME)
        {
            Application.Quit();
        }
        else if (MessageWindow.GetInstance().Type == MessageWindow.MESSAGE_WINDOW_FACEBOOK_LOGIN)
        {
            FacebookLeaderboardPannel.GetInstance().NotifyLoginButtonClicked();
        }
    }
}
