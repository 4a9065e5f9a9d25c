using System;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

/// <summary>
/// SNS 管理
/// </summary>
public class OBMEREX_SocialManager : OBMEREX_SingletonMonoBehaviour<OBMEREX_SocialManager>
{
    /// <summary> 認証ステータス </summary>
    private bool m_authenticateing = false;

    private OBMEREX_SocialManager.LOGIN_INFO m_preLoginInfo = null;
    private OBMEREX_SocialManager.LOGIN_INFO m_LoginInfo = null;

    /// <summary>
    /// 認証開始
    /// </summary>
    /// <returns></returns>
    public void Authenticate()
    {
        // 認証済みならすごす
        if (IsAuthenticated())
        {
            return;
        }

        // 認証中なら、過ごす
        if (IsAuthenticateing())
        {
            return;
        }

        _Authenticate();
    }


    /// <summary>
    /// 認証確認
    /// </summary>
    /// <returns></returns>
    public bool IsAuthenticated()
    {
        return Social.localUser.authenticated;
    }

    /// <summary>
    /// 認証中確認
    /// </summary>
    /// <returns></returns>
    public bool IsAuthenticateing()
    {
        return m_authenticateing;
    }

    /// <summary>
    /// ゲームセンターID取得
    /// </summary>
    /// <returns></returns>
    public string GetGameCenterId()
    {
        return Social.localUser.id;
    }


    /// <summary>
    /// ローカルユーザー名取得
    /// </summary>
    /// <returns></returns>
    public string GetGameCenterUserName()
    {
        return Social.localUser.userName;
    }

    /// <summary>
    /// サインアウト
    /// </summary>
    public void SignOut()
    {
        _SignOut();
    }


    protected virtual void OnChangeUser()
    {
    }

    /// <summary>
    /// Initialize
    /// </summary>
    protected override void Initialize()
    {
    }

    private void LOG(string txt)
    {
#if OBMEREX_DEBUG
		HudText.Instance.ShowText(txt, HudText.Type.gameCenter);
        Debug.Log("[" + this.GetType().Name + "]" + txt);
#endif
    }


    private void _Authenticate()
    {
        //認証開始
        m_authenticateing = true;

        Social.localUser.Authenticate(HandleAuthenticated);
    }


    /// <summary>
    /// ローカルユーザー認証成功時のコールバック
    /// </summary>
    /// <param name="success"></param>
    private void HandleAuthenticated(bool success)
    {
        m_authenticateing = false;

        LOG("*** HandleAuthenticated: success = " + success + (success ? " : gcid = " + GetGameCenterId() : string.Empty));

        m_preLoginInfo = m_LoginInfo;

        m_LoginInfo = new LOGIN_INFO(success, GetGameCenterId());

        if (IsChengeGCID())
        {
            OnChangeUser();
            LOG("    *** *** *** GameCenterID Changed");
        }
    }


    private bool IsChengeGCID()
    {
        if (m_preLoginInfo == null)
        {
            return false;
        }

        if (m_preLoginInfo.succes != m_LoginInfo.succes)
        {
            return true;
        }

        if (m_preLoginInfo.succes && m_LoginInfo.succes && !m_preLoginInfo.gcid.Equals(m_LoginInfo.gcid))
        {
            return true;
        }

        return false;
    }

    private void _SignOut()
    {
    }


#region Achievements
    public void ReportProgress(string achievementId, double progress)
    {
        if (IsAuthenticated() && progress > 0)
        {
            if (progress > 100)
            {
                progress = 100.0;
            }

            Social.ReportProgress(achievementId, progress, HandleProgressReported);
        }
    }


    ///
    ///	Achievementの状態更新時のコールバック
    ///
    private void HandleProgressReported(bool success)
    {
        LOG("*** HandleProgressReported: success = " + success);
    }


    ///
    ///	Achievements一覧表示
    ///
    public void ShowAchievements()
    {
        if (IsAuthenticated())
        {
            Social.ShowAchievementsUI();
        }
    }

    ///
    ///	Achievement Reset
    ///
    public void ResetAllAchievements()
    {
        if (IsAuthenticated())
        {
        }
    }


    ///
    ///	ResetAllAchievements呼び出し結果のコールバック
    ///
    private void Callback_ResetAllAchievements(bool success)
    {
        LOG("*** Callback_ResetAllAchievements: success = " + success);
    }
#endregion


#region Leaderboards
    ///
    /// スコアレポート
    ///
    public void ReportScore(string leaderboardId, long score)
    {
        if (IsAuthenticated())
        {
            Social.ReportScore(score, leaderboardId, HandleScoreReported);
        }
    }


    ///
    ///	スコアレポート結果のコールバック
    ///
    public void HandleScoreReported(bool success)
    {
        LOG("*** HandleScoreReported: success = " + success);
    }


    ///
    /// Leaderboards画面の表示
    ///
    public void ShowLeaderboard()
    {
        if (IsAuthenticated())
        {
            Social.ShowLeaderboardUI();
        }
    }
#endregion

    /// <summary>
    /// ログイン情報
    /// </summary>
    private class LOGIN_INFO
    {
        public bool succes;
        public string gcid;


        public LOGIN_INFO(bool _succes, string _gcid)
        {
            succes = _succes;
            gcid = _gcid;
        }
    }
}
