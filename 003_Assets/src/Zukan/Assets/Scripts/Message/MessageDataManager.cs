/*
 * Loads message texts from JSON text assets under Resources into one dictionary keyed by integer
 * ID, and records which IDs were added for each message type. Start must run first, because it
 * creates the per-type ID lists that LoadMessageFile appends to and that the ID getters return; it
 * then loads only the error file. All types share one dictionary, so an ID already present from
 * any type is skipped and the first loaded text wins. Lookups return null for unknown IDs, except
 * GetErrorMessage, which falls back to ID 99999 and then to a built-in text.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageDataManager : Singleton<MessageDataManager>
{
		public enum MESSAGE_TYPE
		{
				TIPS = 0,
				DIALOG,
				ERROR,
				HELP,
				HELP_BAR,
				MAX,
		}

		private Dictionary<int, string> message_dic = new Dictionary<int, string>();
		/// <summary>
		/// One list per type, indexed by the enum value; the slots stay null until Start fills
		/// them, so the ID getters throw if called earlier.
		/// </summary>
		private List<int>[] msgid_list = new List<int>[(int)MESSAGE_TYPE.MAX];

		public int GetMessageIDCount(MESSAGE_TYPE type)
		{
				return this.msgid_list[(int)type].Count;
		}

		public List<int> GetMessageIDList(MESSAGE_TYPE type)
		{
				// This is the stored list itself, so a caller that changes it changes the recorded
				// IDs.
				return this.msgid_list[(int)type];
		}

		private void LoadMessageFile(MESSAGE_TYPE type, string filepath)
		{
				TextAsset json = null;

				json = Resources.Load(filepath) as TextAsset;

				if (json != null) {

						// JSONデータの解析
						JSONObject jsonData = new JSONObject(json.text);

						int masterNum = jsonData.list.Count;

						//--------------------
						// 一行目はキーの値
						int keyNum = ((JSONObject)jsonData.list [0]).keys.Count;

						string[] key = new string[keyNum];

						// 削除フラグ用
						bool isDelFlg = false;
						int del_flg_num = 0;

						// メッセージ用
						int message_num = 0;

						int id_num = 0;

						// Column names come only from the keys of the first element. A column that
						// is not found leaves its index at 0, so the first column is read instead;
						// for example, an ERROR file without "error_id" takes its IDs from column
						// 0.
						for (int k = 0; k < keyNum; k++) {

								key [k] = ((JSONObject)jsonData.list [0]).keys [k].ToString ();

								// 削除フラグ
								if (isDelFlg == false && key [k] == "del_flg") {

										isDelFlg = true;
										del_flg_num = k;
								}

								// メッセージ
								if (key [k] == "message") {

										message_num = k;
								}

								// ディクショナリーのキー
								if (type == MESSAGE_TYPE.DIALOG && key [k] == "dialog_id") {
										id_num = k;
								} else if (type == MESSAGE_TYPE.ERROR && key [k] == "error_id") {
										id_num = k;
								} else if (type == MESSAGE_TYPE.HELP && key [k] == "help_id") {
										id_num = k;
								} else if (type == MESSAGE_TYPE.HELP_BAR && key [k] == "helpbar_id") {
										id_num = k;
								} else if (type == MESSAGE_TYPE.TIPS && key [k] == "tip_id") {
										id_num = k;
								}
						}

						//--------------------

						// マスターデータ作成
						for (int i = 0; i < masterNum; i++) {

								// 削除フラグが1以上なら作成しない
								if (isDelFlg == true) {

										// A del_flg value that is not an integer makes int.Parse
										// throw, which ends the load.
										int del_flg = int.Parse (((JSONObject)jsonData.list [i]).GetField (key [del_flg_num]).ToString ());
										if (del_flg > 0) {
												continue;
										}
								}

								// 読み込み
								int tmp_id = int.Parse (((JSONObject)jsonData.list [i]).GetField (key [id_num]).ToString ());
								string mess = ((JSONObject)jsonData.list [i]).GetField (key [message_num]).ToString ();

								if (!this.message_dic.ContainsKey (tmp_id)) {

										this.msgid_list [(int)type].Add(tmp_id);

										// 改行文字変換
										string new_mess = mess.Replace("<BR>", "\n");

										this.message_dic.Add (tmp_id, new_mess);

								}

						}
				}
		}

		// Use this for initialization
		void Start ()
		{
				// リスト初期化
				for (int i = 0; i < (int)MESSAGE_TYPE.MAX; i++) {
						this.msgid_list [i] = new List<int> ();
				}

				this.LoadMessageFile (MESSAGE_TYPE.ERROR, "Common/Others/ppp_m_error_message");
		}

		public string GetMessage (int msgID)
		{
				string message = null;

				if (this.message_dic.ContainsKey (msgID)) {

						message = this.message_dic [msgID];
				}

				return message;
		}

		public string GetErrorMessage (int msgID)
		{
				string message = null;

				if (this.message_dic.ContainsKey (msgID)) {

						message = this.message_dic [msgID];
				} else {

						// 99999 serves as the generic error entry when the error file provides
						// one.
						if (this.message_dic.ContainsKey (99999)) {

								message = this.message_dic [99999];
						} else {

								message = "通信エラーです。\n通信環境などをご確認ください。";
						}

				}

				return message;
		}
}
