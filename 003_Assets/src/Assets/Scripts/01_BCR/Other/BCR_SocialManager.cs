/*
 * Adds a debug panel to the social sign-in manager. The panel shows whether the user is
 * authenticated or still authenticating, the Game Center ID and the user name. It has buttons to
 * sign out and to authenticate, and the user-change hook does nothing here.
 */
using UnityEngine;

public class BCR_SocialManager : OBMEREX_SocialManager
{
    protected override void OnChangeUser()
    {

    }

    protected override void OnDebugGUI()
    {
        int h_string = 22;
        int h = 64;
        GUILayout.Box("", GUILayout.Height(64));

        GUI.color = Color.white;
        GUILayout.BeginHorizontal();
        GUILayout.Box("Authenticated = " + IsAuthenticated(), GUILayout.Height(h_string));
        GUILayout.Box("Authenticateing = " + IsAuthenticateing(), GUILayout.Height(h_string));
        GUILayout.Box("ID = " + GetGameCenterId(), GUILayout.Height(h_string));
        GUILayout.Box("NAME = " + GetGameCenterUserName(), GUILayout.Height(h_string));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("SignOut", GUILayout.Height(h)))
        {
            SignOut();
        }
        
        if (GUILayout.Button("Authenticate", GUILayout.Height(h)))
        {
            Authenticate();
        }
        GUILayout.EndHorizontal();
    }

}
