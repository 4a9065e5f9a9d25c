/*
 * Declares the serializable classes that make up user data (status, equipment, weapons, vehicles
 * and skill cards) and the home-page, login-bonus and present payloads. Each one renders itself as
 * JSON through LitJson's JsonMapper in ToString. Four TaskBase subclasses request home and present
 * data. Each Start builds its nested HttpRequestParam, copies constructor values into it and hands
 * it to HttpConnection.StartRequest, passing the result to SetConnection. Done later reads the
 * reply as the nested HttpResponseParam and returns false only when no response object is
 * available.
 */
using BCR.Network.Task;
using BCR.Panel.RootAnimation;
using OBMEREX.Network;
using OBMEREX.Network.Task;
using System;
using UnityEngine;
using OBMEREX;
using LitJson;
using System.Collections.Generic;
using OBMEREX.Security;

namespace BCR.Network.Task
{
    //==============================================
    // 構造体
    //==============================================
    //--------------------------------
    // UserData
    //--------------------------------
    [System.Serializable]
    public class UserData
    {
        /// <summary>
        /// Holds only the status block. TaskStartSession's response carries one of these as udata,
        /// while TaskHomePresentReceive's response carries a bare UserStatus.
        /// </summary>
        public UserStatus status; //!< ユーザステータス

        public override string ToString()
        {
            // JsonMapper.ToJson writes the public fields as a JSON string, so logging an instance
            // shows its contents. Every data and response class here overrides ToString the same
            // way.
            return JsonMapper.ToJson(this);
        }
    }
    //--------------------------------
    // UserStatus
    //--------------------------------
    [System.Serializable]
    public class UserStatus
    {
        /// <summary>
        /// LitJson maps public field names to JSON keys, so renaming a field changes the keys that
        /// are read and written.
        /// </summary>
        public string name; //!< 名前
        public int rank; //!< ランク
        public int exp; //!< 経験値
        public int ticket; //!< チケット
        /// <summary>
        /// CreateNewUser sets ticket and ticket_max both to 5 and ticket_cmp_time to 0, so a new
        /// user starts at the cap.
        /// </summary>
        public int ticket_max; //!< チケット上限
        public int ticket_cmp_time; //!< チケットの最大になるまでの残り時間
        public int cash; //!< キャッシュ
        /// <summary>
        /// Gold is kept as two separate counts. CreateNewUser gives 500 free gold and 0 purchased
        /// gold.
        /// </summary>
        public int gold_free; //!< ゴールド
        public int gold_purchase; //!< 課金ゴールド
        public int card_box_extend; //!< カードボックス拡張数
        public int div_id; //!< 所属中のディビジョンID(0なら所属してない)
        public int gvg_state; //!< 戦闘状態
        public int tutorial_state; //!< チュートリアル状態

        public override string ToString()
        {
            return JsonMapper.ToJson(this);
        }
    }
    //--------------------------------
    // UserDetail
    //--------------------------------
    [System.Serializable]
    public class UserDetail
    {
        public int div_name; //!< 所属中のディビジョン名
        /// <summary>
        /// VirtualUserDatabase keeps a field with this same name directly on its user record
        /// instead of holding a UserDetail.
        /// </summary>
        public int tps_progress; //!< TPS攻略状況
        public int gvg_rate; //!< GVG戦績レート値
        public int login_time; //!< 最終ログイン時間

        public override string ToString()
        {
            return JsonMapper.ToJson(this);
        }
    }
    //--------------------------------
    // ユーザの持ち物（装備情報）
    //--------------------------------
    [System.Serializable]
    public class UserEquip
    {
        /// <summary>
        /// CreateNewUser fills avatar with five entries { 1, 0, 0, 0, 0 } and weapons with three {
        /// 1, 76, 0 }.
        /// </summary>
        public List<int> avatar; //!<アバター ユーザID(dbid)
        public List<int> weapons; //!<武器 ユーザID(dbid)
        public int vehicle; //!<乗り物 ユーザID(dbid)
        /// <summary>
        /// These two lists have no initializer, so they are null unless something assigns them.
        /// </summary>
        public List<int> skills_tps; //!< TPS用のスキル編成
        public List<int> skills_gvg; //!< GVG用のスキル編成

        public override string ToString()
        {
            return JsonMapper.ToJson(this);
        }
    }
    //--------------------------------
    // ユーザの持ち物（武器）
    //--------------------------------
    [System.Serializable]
    public class UserWeapon
    {
        public int id; //!< ユーザ武器ID
        public int lv; //!< レベル
        /// <summary>
        /// AddWeapon never sets this, so new weapons keep the int default of 0.
        /// </summary>
        public int cmp_time; //!< 次レベルアップまでの残り秒数

        public override string ToString()
        {
            return JsonMapper.ToJson(this);
        }
    }
    //--------------------------------
    // ユーザの持ち物（乗りもの）
    //--------------------------------
    [System.Serializable]
    public class UserVehicle
    {
        public int id; //!< ユーザ乗り物ID
        public int lv; //!< レベル
        public int cmp_time; //!< 次レベルアップまでの残り秒数
        /// <summary>
        /// AddVehicle fills this with five zeros for every new vehicle.
        /// </summary>
        public List<int> deco; //!< デコレーションId ユーザID(dbid)

        public override string ToString()
        {
            return JsonMapper.ToJson(this);
        }
    }
    //--------------------------------
    // ユーザの持ち物（スキルカード）
    //--------------------------------
    [System.Serializable]
    public class UserSkillCard
    {
        /// <summary>
        /// dbid tells apart the cards one user owns, so the same id can appear under two dbids.
        /// AddSkillCard assigns dbids starting at 100.
        /// </summary>
        public int dbid; //!< ユーザのスキルID
        public int id; //!< スキルID

        public override string ToString()
        {
            return JsonMapper.ToJson(this);
        }
    }
    //--------------------------------
    // Myページ
    //--------------------------------
    public class MyPage
    {
        /// <summary>
        /// Home-page bundle. The presents and events entries carry an id plus payload, and
        /// EventInfo's payload is a free-form data string.
        /// </summary>
        public List<UserActivity> activities; //!< 最新アクティビティ
        public LoginBonus login_bonus; //!< ログインボーナス
        public List<Infomation> notice; //!< お知らせ情報(公式告知とは別の最終アクセス時以降に更新されたお知らせ)
        public List<BannerInfo> banners; //!< バナー情報
        public List<PresentInfo> presents; //!< プレゼント情報(任意データが入っている)
        public List<EventInfo> events; //!< イベント情報(任意データが入っている)

        public override string ToString()
        {
            return JsonMapper.ToJson(this);
        }
    }
    public class UserActivity
    {
        public int id; //!< アクティビティID
        public int time; //!< 時間
        public string mes; //!< メッセージ
        public string data; //!< 任意データ

        public override string ToString()
        {
            return JsonMapper.ToJson(this);
        }
    }
    public class LoginBonus
    {
        /// <summary>
        /// Four blocks: the current and the next reward, each for the cumulative and the
        /// consecutive login counts. Each block is a LoginBonusInfo with its own reward list and
        /// day count.
        /// </summary>
        public LoginBonusInfo total_reward; //!< 累計報酬
        public LoginBonusInfo continuation_reward; //!< 連続報酬
        public LoginBonusInfo next_total_reward; //!< 次にもらえる累計報酬
        public LoginBonusInfo next_continuation_reward; //!< 次にもらえる連続報酬

        public override string ToString()
        {
            return JsonMapper.ToJson(this);
        }
    }
    public class LoginBonusInfo
    {
        /// <summary>
        /// A list, so a single bonus step can grant several rewards. A present, by contrast, holds
        /// exactly one Reward.
        /// </summary>
        public List<Reward> reward; //!< 報酬情報
        public int day; //!< 累計何日ログインしてるか(現在ログイン中の場合は、ログイン回数を指す)

        public override string ToString()
        {
            return JsonMapper.ToJson(this);
        }
    }
    public class Infomation
    {
        public int id; //!< お知らせID
        public int time; //!< 時間
        public string title; //!< タイトル
        public string body; //!< ボディー(HTML)

        public override string ToString()
        {
            return JsonMapper.ToJson(this);
        }
    }
    public class BannerInfo
    {
        public int id; //!< バナーID
        public string data; //!< 任意データ

        public override string ToString()
        {
            return JsonMapper.ToJson(this);
        }
    }
    public class EventInfo
    {
        public int id; //!< イベントID
        public string data; //!< 任意データ

        public override string ToString()
        {
            return JsonMapper.ToJson(this);
        }
    }
    //--------------------------------
    // プレゼントリスト（プレゼント受取）
    //--------------------------------
    public class PresentList
    {
        /// <summary>
        /// Uses the same PresentInfo type as MyPage.presents, so a present has one shape whether it
        /// comes from the home page or from the present list.
        /// </summary>
        public List<PresentInfo> presents; //!< プレゼント情報

        public override string ToString()
        {
            return JsonMapper.ToJson(this);
        }
    }
    public class PresentInfo
    {
        public int pid; //!< プレゼントID(配布系サービスはMapperのAdmin機能から配布データを選んだ時にIDを採番する)
        public string msg; //!< メッセージ(プレゼント内容。プレゼントをクローズする時などに記録用としてプレゼント内容を残しておく)
        public int limit_time; //!< 受取期限(サーバ時間)
        /// <summary>
        /// A single Reward, unlike LoginBonusInfo, which holds a list.
        /// </summary>
        public Reward reward; //!< 報酬情報

        public override string ToString()
        {
            return JsonMapper.ToJson(this);
        }
    }
    public class Reward
    {
        /// <summary>
        /// type and value are read as a pair: value is interpreted according to type.
        /// </summary>
        public int type; //!< 報酬で送る物の種類
        public int value; //!< 種類に対する付随情報

        public override string ToString()
        {
            return JsonMapper.ToJson(this);
        }
    }
    //==============================================
    // イベントタスク
    //==============================================
    //--------------------------------
    // ホーム情報(A)の取得
    //--------------------------------
    public class TaskHomeGet : TaskBase
    {
        //--------------------------------
        // 開始
        //--------------------------------
        public override bool Start()
        {
            // パラメータ作成
            HttpRequestParam request = new HttpRequestParam();
            // HTTP発行
            SetConnection(HttpConnection.StartRequest(request));
            // Returns as soon as the request is issued. The reply is examined later in Done.
            return true;
        }
        //--------------------------------
        // 終了
        //--------------------------------
        public override bool Done()
        {
            // レスポンス取得
            HttpResponseParam res = GetResponse<HttpResponseParam>();
            // Done returns false only when GetResponse yields null. Otherwise it returns true,
            // whatever IsError reports.
            if (res == null)
            {
                return false;
            }
            // レスポンス処理
            if (IsError() == false)
            {
            }
            return true;
        }

        //--------------------------------
        // HTTPリクエストパラメータ
        //--------------------------------
        public class HttpRequestParam : RequestParamBaseSIDUID
        {
            /// <summary>
            /// Derives from RequestParamBaseSIDUID rather than the RequestParamBase used by the
            /// login requests. Its URL is looked up by the "home_base" key.
            /// </summary>
            public override string GetCommandUrl() { return BCR_LoginManager.Instance.GetApiUrl("home_base"); }
        }
        //--------------------------------
        // HTTPレスポンスパラメータ
        //--------------------------------
        public class HttpResponseParam : HttpConnection.ResponseParamBase
        {
            /// <summary>
            /// The only field this reply declares beyond ResponseParamBase.
            /// </summary>
            public int current_time; //!< サーバ時間
            public override string ToString()
            {
                return JsonMapper.ToJson(this);
            }
        }
    }

    //--------------------------------
    // ホーム情報(B)の取得
    //--------------------------------
    public class TaskHomeInfoList : TaskBase
    {
        //--------------------------------
        // 開始
        //--------------------------------
        public override bool Start()
        {
            // パラメータ作成
            HttpRequestParam request = new HttpRequestParam();
            // HTTP発行
            SetConnection(HttpConnection.StartRequest(request));
            return true;
        }
        //--------------------------------
        // 終了
        //--------------------------------
        public override bool Done()
        {
            // レスポンス取得
            HttpResponseParam res = GetResponse<HttpResponseParam>();
            if (res == null)
            {
                return false;
            }
            // レスポンス処理
            if (IsError() == false)
            {
            }
            return true;
        }
        //--------------------------------
        // HTTPリクエストパラメータ
        //--------------------------------
        public class HttpRequestParam : RequestParamBaseSIDUID
        {
            /// <summary>
            /// Looked up by the "home_info" key. The matching response declares no fields of its
            /// own.
            /// </summary>
            public override string GetCommandUrl() { return BCR_LoginManager.Instance.GetApiUrl("home_info"); }
        }
        //--------------------------------
        // HTTPレスポンスパラメータ
        //--------------------------------
        public class HttpResponseParam : HttpConnection.ResponseParamBase
        {
            public override string ToString()
            {
                return JsonMapper.ToJson(this);
            }
        }
    }

    //--------------------------------
    // プレゼントリストの取得
    //--------------------------------
    public class TaskHomePresentList : TaskBase
    {
        /// <summary>
        /// Set once in the constructor and copied into the request on each Start, so one instance
        /// always asks for the same page.
        /// </summary>
        private int m_offset;
        private int m_limit;
        //--------------------------------
        // コンストラクタ
        //--------------------------------
        public TaskHomePresentList(int offset, int limit)
        {
            m_offset = offset;
            m_limit = limit;
        }
        //--------------------------------
        // 開始
        //--------------------------------
        public override bool Start()
        {
            // パラメータ作成
            HttpRequestParam request = new HttpRequestParam();
            // The request object is built fresh on each Start, so only these two values carry over
            // from the constructor.
            request.offset = m_offset;
            request.limit = m_limit;

            // HTTP発行
            SetConnection(HttpConnection.StartRequest(request));
            return true;
        }
        //--------------------------------
        // 終了
        //--------------------------------
        public override bool Done()
        {
            // レスポンス取得
            HttpResponseParam res = GetResponse<HttpResponseParam>();
            if (res == null)
            {
                return false;
            }
            // レスポンス処理
            if (IsError() == false)
            {
            }
            return true;
        }

        //--------------------------------
        // HTTPリクエストパラメータ
        //--------------------------------
        public class HttpRequestParam : RequestParamBaseSIDUID
        {
            /// <summary>
            /// Paging trace from the field comments: offset 0 with limit 100 asks for the first
            /// hundred entries, and offset 100 with limit 100 asks for the next hundred.
            /// </summary>
            public int offset; //!< 先頭スキップ数 ex.0
            public int limit; //!< リクエストしたい開始位置に何個表示させたいか。 ex.100
            /// <summary>
            /// Looked up by the "home_present_list" key.
            /// </summary>
            public override string GetCommandUrl() { return BCR_LoginManager.Instance.GetApiUrl("home_present_list"); }
        }
        //--------------------------------
        // HTTPレスポンスパラメータ
        //--------------------------------
        public class HttpResponseParam : HttpConnection.ResponseParamBase
        {
            public override string ToString()
            {
                return JsonMapper.ToJson(this);
            }
        }
    }

    //--------------------------------
    // プレゼントの受取
    //--------------------------------
    public class TaskHomePresentReceive : TaskBase
    {
        /// <summary>
        /// The caller's list is kept by reference, not copied.
        /// </summary>
        List<int> m_pids;
        private int m_offset;
        private int m_limit;
        //--------------------------------
        // コンストラクタ
        //--------------------------------
        public TaskHomePresentReceive(int offset, int limit, List<int> pids)
        {
            // Stores the constructor arguments as they are; they are used only when Start builds
            // the request.
            m_pids = pids;
            m_offset = offset;
            m_limit = limit;
        }
        //--------------------------------
        // 開始
        //--------------------------------
        public override bool Start()
        {
            // パラメータ作成
            HttpRequestParam request = new HttpRequestParam();
            request.offset = m_offset;
            request.limit = m_limit;
            // request.pids refers to the caller's List, so changes made to that list before Start
            // runs are what gets sent.
            request.pids = m_pids;

            // HTTP発行
            SetConnection(HttpConnection.StartRequest(request));
            return true;
        }
        //--------------------------------
        // 終了
        //--------------------------------
        public override bool Done()
        {
            // レスポンス取得
            HttpResponseParam res = GetResponse<HttpResponseParam>();
            if (res == null)
            {
                return false;
            }
            // レスポンス処理
            if (IsError() == false)
            {
            }
            return true;
        }

        //--------------------------------
        // HTTPリクエストパラメータ
        //--------------------------------
        public class HttpRequestParam : RequestParamBaseSIDUID
        {
            public int offset; //!< 先頭スキップ数 ex.0
            public int limit; //!< リクエストしたい開始位置に何個表示させたいか。 ex.100
            public List<int> pids; //!< プレゼントID(0ならリスト受取)
            /// <summary>
            /// Looked up by the "home_present_recv" key.
            /// </summary>
            public override string GetCommandUrl() { return BCR_LoginManager.Instance.GetApiUrl("home_present_recv"); }
        }
        //--------------------------------
        // HTTPレスポンスパラメータ
        //--------------------------------
        public class HttpResponseParam : HttpConnection.ResponseParamBase
        {
            /// <summary>
            /// The reply carries a whole UserStatus, the same type as UserData.status.
            /// </summary>
            public UserStatus status; //!< ユーザステータス
            public override string ToString()
            {
                return JsonMapper.ToJson(this);
            }
        }
    }
}
