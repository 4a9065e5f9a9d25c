/*
 * Both Open overloads show nothing. They immediately invoke the single or positive callback if it
 * is not null, and ignore the title, contents, button names and negative callback.
 */
using UnityEngine;

public class BCR_TPS_PopupWindow
{
    //--------------------------------------
    //  ポップアップウィンドウ表示
    //--------------------------------------
    public static void Open( string a_title, GameObject a_contents, string a_buttonName, System.Action a_buttonCallback )
    {
        if( a_buttonCallback != null ) a_buttonCallback();
    }

    //--------------------------------------
    //  ポップアップウィンドウ表示
    //--------------------------------------
    public static void Open( string a_title, GameObject a_contents, string a_positiveButtonName, System.Action a_positiveButtonCallback, string a_nevativebuttonName, System.Action a_nevativeButtonCallback )
    {
        // The negative callback is not invoked by this overload.
        if( a_positiveButtonCallback != null ) a_positiveButtonCallback();
    }
}
