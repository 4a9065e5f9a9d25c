/*
 * Polls the status-bar height each frame and posts Notify_ChangeStatusBar when it differs from the
 * previous frame's value. BCR_UIAdjustBase subscribers answer by running Adjust again.
 */
using UnityEngine;

public class BCR_UIScreen: MonoBehaviour
{
    // memeber

    private float               preHeight;
    
    // method

    void Start()
    {
        preHeight = BCR_Screen.GetStatusBarHeight();
    }
    
    void Update()
    {
        float nowhight = BCR_Screen.GetStatusBarHeight();
        if(preHeight != nowhight)
        {
            Notification notification = new Notification(this, "Notify_ChangeStatusBar");
            OBMEREX_NotificationCenter.DefaultCenter().PostNotification(notification);
        }
        preHeight = nowhight;
    }
}
