/*
 * Parses JSON text on one low-priority background thread so callers do not block. A caller creates
 * the single instance with CreateInstance, builds a ParseRequest and passes it to Request, which
 * queues it. ThreadMain takes requests in arrival order, Blowfish-decrypts and Base64-decodes the
 * text when asked, and builds a JSONObject. The queue and each request's json field are shared
 * between threads under the static sync lock, and callers poll isDone for the result.
 */
using System.Collections.Generic;
using System.Threading;
using BlowFishCS;

///JSONパースをする別スレッドを管理する
public class JSONThread : System.IDisposable
{
	///パースリクエスト
	public class ParseRequest
	{
		public JSONObject json;
		public readonly string masterText;
		public readonly bool decode;
		
		public ParseRequest(string text, bool decode = false){
			json = null;
			this.masterText = text;
			this.decode = decode;
		}
		
		/// <summary>
		/// True once a JSONObject has been stored, either by the worker or by Request for empty
		/// text; it reads under the same lock the worker writes under.
		/// </summary>
		public bool isDone{
			get{
				lock(sync){
					return json != null;
				}
			}
		}
	}
	
#region members
	private BlowFish blowFish;
	private Thread thread;
	private LinkedList<ParseRequest> requestList = new LinkedList<ParseRequest>();
#endregion
	
///コンストラクタ
	public JSONThread()
	{
		string key = "BLOWFISH_KEY_PLACEHOLDER";
		key = GlobalDataManager.Angle(false, key);
		blowFish = new BlowFish ( key );
		
		thread = new Thread(ThreadMain);
		thread.IsBackground = true;
		thread.Name = "JSONThread";
		thread.Priority = System.Threading.ThreadPriority.Lowest;
		thread.Start();
	}
	
#region static

///このクラスの唯一のインスタンス。
	private static JSONThread instance = null;
	public static object sync = new object();

///<summary>
///JSONスレッドのインスタンスを生成し開始する
///</summary>
///<returns>作ったかどうか。既に作られていてこれ以上インスタンスを持てない場合はfalse</returns>
	public static bool CreateInstance()
	{
		if(instance != null)
			return false;
		
		instance = new JSONThread();
		return true;
	}
	
///<summary>
///JSONスレッドのインスタンスを停止し削除する
///</summary>
///<returns>消したかどうか。もともと作られていなければfalse</returns>
	public static bool ReleaseInstance()
	{
		if(instance == null)
			return false;
		
		instance.Dispose();
		instance = null;
		
		return true;
	}
	
///<summary>
///JSONスレッドのインスタンスを返す
///</summary>
	public static JSONThread Instance{
		get {
			return instance;
		}
	}
#endregion
	
///IDisposableメソッド
	public void Dispose()
	{
		lock(sync){
			requestList.Clear();
		}
	
		thread.Abort();
		thread = null;
	}

///パースリクエストを追加する	
	public void Request(ParseRequest req){
		if(req == null)
			return;
		
		// Null or empty text is never queued: an empty JSONObject is stored at once, so isDone is
		// already true when Request returns.
		if(string.IsNullOrEmpty(req.masterText)){
			req.json = new JSONObject();
			return;
		}
		
		lock(sync){
			requestList.AddLast(req);
		}
	}
	
///実行しているスレッド
	private void ThreadMain(){
		
		while(true) {
			// Polls every 30 ms; the continue below leaves the lock, so an empty queue only costs
			// this wait.
			Thread.Sleep(30);

			ParseRequest req = null;
			string text = null;
			bool decode = false;
			
			lock(sync){
				if(requestList.Count < 1)
					continue;
				
				req = requestList.First.Value;
				requestList.RemoveFirst();
				
				text = req.masterText;
				decode = req.decode;
			}
			
			JSONObject json = null;
			if(decode){
				text = Decode64String(blowFish.Decrypt_CBC(text));
			}
			json = new JSONObject(text);
			
			lock(sync){
				req.json = json;
			}
		}
	}
	
///エンコード
public static string Encode64String(string tempText)
{
	//指定したエンコーディングでバイト配列に変換
	var bytes = System.Text.Encoding.UTF8.GetBytes(tempText);
	//バイト配列をBase64表現に変換
	return System.Convert.ToBase64String(bytes);
}

///デコード
public static string Decode64String(string encodedText)
{
	//Decode前の文字列をバイト配列で取得
	var bytes = System.Convert.FromBase64String(encodedText);
	//指定したエンコーディングでデコード
	return System.Text.Encoding.UTF8.GetString(bytes);
}
}
