/*
 * Login-stage HTTP requests as TaskBase subclasses: patch info, pre-login, login, login queue and
 * session start. Each keeps or builds a nested HttpRequestParam, sends it from Start through
 * HttpConnection.StartRequest and SetConnection, and in Done reads the nested HttpResponseParam,
 * returning false when none is available. The patch, pre-login, login and start-session
 * constructors pass complete and error handlers to TaskBase. Several response constructors preset
 * fields with fixed values when HttpConnection.GetDisabled() is true. All URLs come from
 * BCR_LoginManager.
 */
using BCR.Network.Task;
using BCR.Panel.RootAnimation;
using OBMEREX.Network;
using OBMEREX.Network.Task;
using System;
using UnityEngine;
using OBMEREX;

namespace BCR.Network.Task
{
    //==============================================
    // イベントタスク
    //==============================================
    //--------------------------------
    // ログイン
    //--------------------------------
    public class TaskLogin : TaskBase
    {
        /// <summary>
        /// Built by the caller and kept for the object's whole life. Start sends this same
        /// instance, so changes made to it after construction are sent.
        /// </summary>
        private HttpRequestParam mReqParam;

        //--------------------------------
        // コンストラクタ
        //--------------------------------
        public TaskLogin(HttpRequestParam param, TaskBase.CallbackComplete cmp_func, TaskBase.CallbackError error_func)
        {
            mReqParam = param;
            // The complete and error handlers are handed to TaskBase in the constructor, so they
            // are in place before Start issues the request.
            SetCallcakComplete(cmp_func);
            SetCallcakError(error_func);
        }
        //--------------------------------
        // 開始
        //--------------------------------
        public override bool Start()
        {
            // HTTP発行
            SetConnection(HttpConnection.StartRequest(mReqParam));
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
        public class HttpRequestParam : HttpConnection.RequestParamBase
        {
            /// <summary>
            /// The values sent with the login request. They are assigned only through the
            /// constructor, in the order cid, sid, traffic, model, lang.
            /// </summary>
            public string cid;
            public string sid;
            public int traffic;
            public string model;
            public int lang;
            //--------------------------------
            // コンストラクタ
            //--------------------------------
            public HttpRequestParam(string _cid, string _sid, int _traffic, string _model, int _lang)
            {
                cid = _cid;
                sid = _sid;
                traffic = _traffic;
                model = _model;
                lang = _lang;
            }
            /// <summary>
            /// Uses GetLoginUrl, unlike the session and home requests, which use GetApiUrl or
            /// GetStartApiUrl.
            /// </summary>
            public override string GetCommandUrl() { return BCR_LoginManager.Instance.GetLoginUrl(); }
        }
        //--------------------------------
        // HTTPリクエストパラメータ
        //--------------------------------
        public class HttpRequestParamGC : HttpRequestParam
        {
            /// <summary>
            /// Adds gcid on top of the base fields and inherits GetCommandUrl, so it goes to the
            /// same login URL. TaskLogin accepts it because its constructor takes the base type.
            /// </summary>
            public string gcid;
            //--------------------------------
            // コンストラクタ
            //--------------------------------
            public HttpRequestParamGC(string _gcid, string _cid, string _sid, int _traffic, string _model, int _lang) : base(_cid, _sid, _traffic, _model, _lang)
            {
                gcid = _gcid;
            }
        }
        //--------------------------------
        // HTTPレスポンスパラメータ
        //--------------------------------
        public class HttpResponseParam : HttpConnection.ResponseParamBase
        {
            /// <summary>
            /// The fields read from the login reply.
            /// </summary>
            public int uid;
            public string baseurl;
            public string api;
            public string oauth2_token;
            public HttpResponseParam()
            {
                // When connections are disabled, the constructor presets uid, api and baseurl so
                // they are non-empty without a reply. oauth2_token is left null.
                if (HttpConnection.GetDisabled())
                {
                    uid = 999999999;
                    api = "start.cgi";
                    baseurl = "http://baseurl/";
                }
            }
            public override string ToString()
            {
                return LitJson.JsonMapper.ToJson(this);
            }
        }
    }
    //--------------------------------
    // ログインQUEUE
    //--------------------------------
    public class TaskLoginQueue : TaskBase
    {
        private HttpRequestParam mReqParam;
        //--------------------------------
        // コンストラクタ
        //--------------------------------
        public TaskLoginQueue(string sid)
        {
            // The string passed in becomes the request's token field; nothing else is sent.
            mReqParam = new HttpRequestParam(sid);
        }
        //--------------------------------
        // 開始
        //--------------------------------
        public override bool Start()
        {
            // HTTP発行
            SetConnection(HttpConnection.StartRequest(mReqParam));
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
            // 成功
            string token_2 = OBMEREX.Security.Cryptography.ComputeHash_SHA1(res.token_1 + OBMEREX_NetworkManager.Instance.GetSHA1_HASH_KEY());
            // Joins the server's token_2 and the locally computed hash with a hyphen, in that
            // order.
            string token = res.token_2 + "-" + token_2;
            return true;
        }
        //--------------------------------
        // HTTPリクエストパラメータ
        //--------------------------------
        public class HttpRequestParam : HttpConnection.RequestParamBase
        {
            public string token;
            //--------------------------------
            // コンストラクタ
            //--------------------------------
            public HttpRequestParam(string _sid)
            {
                token = _sid;
            }
            public override string GetCommandUrl()
            {
                string url = BCR_LoginManager.Instance.GetMainUrl();
                // String.Replace rewrites every occurrence of prelogin.cgi in the main URL. If the
                // main URL lacks that text, it is returned unchanged and the queue request goes to
                // the main URL itself.
                url = url.Replace("prelogin.cgi", "login_queue.cgi");
                return url;
            }
        }
        //--------------------------------
        // HTTPレスポンスパラメータ
        //--------------------------------
        public class HttpResponseParam : HttpConnection.ResponseParamBase
        {
            public string token_1;
            public string token_2;
            public HttpResponseParam()
            {
                if (HttpConnection.GetDisabled())
                {
                    token_1 = string.Empty;
                    token_2 = string.Empty;
                }
            }
            public override string ToString()
            {
                return LitJson.JsonMapper.ToJson(this);
            }
        }
    }
    //--------------------------------
    // アップデート情報を取得
    //--------------------------------
    public class TaskPatchInfo : TaskBase
    {
        /// <summary>
        /// Supplied by the caller, as in TaskLogin, and sent unchanged on each Start.
        /// </summary>
        private HttpRequestParam mReqParam;
        //--------------------------------
        // コンストラクタ
        //--------------------------------
        public TaskPatchInfo(HttpRequestParam param, TaskBase.CallbackComplete cmp_func, TaskBase.CallbackError error_func)
        {
            mReqParam = param;
            SetCallcakComplete(cmp_func);
            SetCallcakError(error_func);
        }
        //--------------------------------
        // 開始
        //--------------------------------
        public override bool Start()
        {
            // HTTP発行
            SetConnection(HttpConnection.StartRequest(mReqParam));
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
            // Returns true whenever a response object exists, without consulting IsError.
            return true;
        }
        //--------------------------------
        // HTTPリクエストパラメータ
        //--------------------------------
        public class HttpRequestParam : HttpConnection.RequestParamBase
        {
            /// <summary>
            /// kind, rg and app_ver are set only in the constructor, in that order.
            /// </summary>
            public int kind;
            public string rg;
            public string app_ver;
            //--------------------------------
            // コンストラクタ
            //--------------------------------
            public HttpRequestParam(int _kind, string _rg, string _app_ver)
            {
                this.kind = _kind;
                this.rg = _rg;
                this.app_ver = _app_ver;
            }
            /// <summary>
            /// Uses GetFirstUrl with the "patch" key rather than the main or login URL.
            /// </summary>
            public override string GetCommandUrl() { return BCR_LoginManager.Instance.GetFirstUrl("patch"); }
            /// <summary>
            /// Of these requests, only this one overrides CustomConnectionGroup, returning "BCR".
            /// </summary>
            public override string CustomConnectionGroup() { return "BCR"; }
        }
        //--------------------------------
        // HTTPレスポンスパラメータ
        //--------------------------------
        public class HttpResponseParam : HttpConnection.ResponseParamBase
        {
            /// <summary>
            /// The URLs and asset version returned with patch info.
            /// </summary>
            public string asset_url;
            public string main_url;
            public string app_url;
            public string asset_ver;
            public override string ToString()
            {
                return LitJson.JsonMapper.ToJson(this);
            }
        }
    }
    //--------------------------------
    // PreLogin
    //--------------------------------
    public class TaskPreLogin : TaskBase
    {
        private HttpRequestParam mReqParam;
        //--------------------------------
        // コンストラクタ
        //--------------------------------
        public TaskPreLogin(HttpRequestParam param, TaskBase.CallbackComplete cmp_func, TaskBase.CallbackError error_func)
        {
            mReqParam = param;
            SetCallcakComplete(cmp_func);
            SetCallcakError(error_func);
        }
        //--------------------------------
        // 開始
        //--------------------------------
        public override bool Start()
        {
            // HTTP発行
            SetConnection(HttpConnection.StartRequest(mReqParam));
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
            return true;
        }
        //--------------------------------
        // HTTPリクエストパラメータ
        //--------------------------------
        public class HttpRequestParam : HttpConnection.RequestParamBase
        {
            public int kind;
            public string rg;
            /// <summary>
            /// Same fields as the patch request plus sid, with sid as the third constructor
            /// argument.
            /// </summary>
            public string sid;
            public string app_ver;
            //--------------------------------
            // コンストラクタ
            //--------------------------------
            public HttpRequestParam(int _kind, string _rg, string _sid, string _app_ver)
            {
                kind = _kind;
                rg = _rg;
                sid = _sid;
                app_ver = _app_ver;
            }
            /// <summary>
            /// The same main URL that TaskLoginQueue rewrites to reach its queue endpoint.
            /// </summary>
            public override string GetCommandUrl() { return BCR_LoginManager.Instance.GetMainUrl(); }
        }
        //--------------------------------
        // HTTPレスポンスパラメータ
        //--------------------------------
        public class HttpResponseParam : HttpConnection.ResponseParamBase
        {
            public string asset; //!< アセットサーバURL
            public string login; //!< ログインサーバURL
            public string psid; //!< P//ポータル用SIDを送信
            public string app_url; //!< アプリコード別ダウンロードURL
            public HttpResponseParam()
            {
                // When connections are disabled, asset, login and psid are preset; app_url stays
                // null.
                if (HttpConnection.GetDisabled())
                {
                    asset = "http://asset_server/asset";
                    login = "http://login_server/login";
                    psid = "0123456789";
                }
            }
            public override string ToString()
            {
                return LitJson.JsonMapper.ToJson(this);
            }
        }
    }

    //--------------------------------
    // StartSession
    //--------------------------------
    public class TaskStartSession : TaskBase
    {
        //--------------------------------
        // コンストラクタ
        //--------------------------------
        public TaskStartSession(TaskBase.CallbackComplete cmp_func, TaskBase.CallbackError error_func)
        {
            // Takes only handlers. The request carries nothing beyond what RequestParamBaseSIDUID
            // provides.
            SetCallcakComplete(cmp_func);
            SetCallcakError(error_func);
        }
        //--------------------------------
        // 開始
        //--------------------------------
        public override bool Start()
        {
            // HTTP発行
            SetConnection(HttpConnection.StartRequest(new HttpRequestParam ()));
            // A new request object is built on every Start, so nothing from an earlier attempt is
            // reused.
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
            /// Uses GetStartApiUrl instead of the keyed GetApiUrl used by the home requests.
            /// </summary>
            public override string GetCommandUrl() { return BCR_LoginManager.Instance.GetStartApiUrl(); }
        }
        //--------------------------------
        // HTTPレスポンスパラメータ
        //--------------------------------
        public class HttpResponseParam : HttpConnection.ResponseParamBase
        {
            public int current_time; //!< 現在時刻
            /// <summary>
            /// udata starts as an empty UserData instead of null, but its status field has no
            /// initializer and stays null until assigned.
            /// </summary>
            public UserData udata = new UserData(); //!< ユーザデータ
            public override string ToString()
            {
                return LitJson.JsonMapper.ToJson(this);
            }
        }
    }
}
