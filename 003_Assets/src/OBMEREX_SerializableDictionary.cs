/*
 * Lets Unity serialize a key/value table as a list of KeyAndValue entries, and hands it out as a
 * Dictionary. GetTable builds that Dictionary from the list on its first call and caches it, so
 * later changes to the list are not seen.
 */
using UnityEngine;
using System.Collections.Generic;

public class OBMEREX_SerializableDictionary
{
	#region クラス宣言-------------------------------------------------------------------------
	[System.Serializable]
	public class TableBase<TKey, TValue, Type> where Type : KeyAndValue<TKey, TValue>
	{
		// この型が保持するテーブルリスト
		[SerializeField]
		private List<Type> m_list;
		private Dictionary<TKey, TValue> m_table;

		public Dictionary<TKey, TValue> GetTable() {
			if(m_table == null) {
				m_table = TableBase<TKey, TValue, Type>.ConvertListToDictionary(m_list);
			}
			return m_table;
		}

		private static Dictionary<TKey, TValue> ConvertListToDictionary(List<Type> _list) {
			var ret = new Dictionary<TKey, TValue>();

			foreach(KeyAndValue<TKey, TValue> kv in _list) {
				// Dictionary.Add throws on a duplicate key, so repeated keys in the list make
				// GetTable fail.
				ret.Add(kv.m_key, kv.m_value);
			}
			return ret;
		}
	}

	[System.Serializable]
	public class KeyAndValue<TKey, TValue>
	{
		public TKey m_key;
		public TValue m_value;

		public KeyAndValue(TKey _key, TValue _value) {
			this.m_key = _key;
			this.m_value = _value;
		}

		public KeyAndValue(KeyValuePair<TKey, TValue> _pair) {
			this.m_key = _pair.Key;
			this.m_value = _pair.Value;
		}
    }
    #endregion	// クラス宣言

}
