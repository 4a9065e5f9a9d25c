using UnityEngine;
#if UNITY_IPHONE
#endif

public class Binding {
  /// <summary>
  /// UnityPlayerActivity.java の getActivity() を取得する
  /// </summary>
 /// <returns>クリップボード</returns>
  public static string PastePluginAndroid() {
    string str = "abctest";

    if(Application.platform != RuntimePlatform.OSXEditor) {
      AndroidJavaClass unityActivity = new AndroidJavaClass("jp.co.zenlaria_net.jugmon.ClipboardPluginAndroidClass");


      AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      AndroidJavaObject unityActivityInstance = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

      string version = iPhoneSettings.systemVersion;
      int major = int.Parse(version.Split('.')[0]);

       if(3 > major) {
        AndroidJavaObject cm = unityActivityInstance.Call<AndroidJavaObject>("getSystemService", "clipboard");

         str = string.Copy( cm.Call<string>("getText") );
       } else {
        str = unityActivity.CallStatic<string>("PastePluginAndroid_");
        if( string.IsNullOrEmpty(str) ) {
          Debug.Log("null or empty.");
          if( str != null ) {
            Debug.Log("pasteStr = empty");
          } else {
            Debug.Log("pasteStr = null");
          }
        }
      }

      unityActivityInstance.Dispose();
      unityPlayer.Dispose();
      unityActivity.Dispose();
    } else {
      Debug.Log("PastePlugin str = none. OSXPlatform");
    }

     if( null != str && !string.IsNullOrEmpty(str) ) {
      return str;
    } else {
      return string.Empty;
    }
  }

  public static void CopyPluginAndroid(string str) {
    if(Application.platform != RuntimePlatform.OSXEditor) {
      AndroidJavaClass unityActivity = new AndroidJavaClass("jp.co.zenlaria_net.jugmon.ClipboardPluginAndroidClass");

      AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      AndroidJavaObject unityActivityInstance = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

      string version = iPhoneSettings.systemVersion;
      int major = int.Parse(version.Split('.')[0]);

       if(3 > major) {
        AndroidJavaObject cm = unityActivityInstance.Call<AndroidJavaObject>("getSystemService", "clipboard");
        cm.Call("setText", str);
      } else {
        unityActivity.CallStatic("CopyPluginAndroid_", str);
      }

      unityActivityInstance.Dispose();
      unityPlayer.Dispose();
      unityActivity.Dispose();
    }
  }

  //  URLスキームにより起動したか否かを返す
  public static string LaunchUrlSchemeAndroid() {
    bool is_called = (PlayerPrefs.GetInt("jugmon://urlschemetest",0) == 1);
    PlayerPrefs.DeleteKey("jugmon://urlschemetest");

    return is_called.ToString();
  }
}
