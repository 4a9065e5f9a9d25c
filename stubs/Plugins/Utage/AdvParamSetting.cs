// Stand-in for Utage's scenario parameter settings (Madnesslabo's Utage scenario engine asset, not served): named parameters, declared by the
// scenario data (none is here); a value is set only on a declared parameter of the same type.
using System;
using System.Collections.Generic;

namespace Utage
{
	[Serializable]
	public partial class AdvParamSetting
	{
		private Dictionary<string, AdvParamSettingData> m_Params;

		private Dictionary<string, AdvParamSettingData> Params
		{
			get
			{
				if (m_Params == null) m_Params = new Dictionary<string, AdvParamSettingData>();
				return m_Params;
			}
		}

		public ICollection<string> Keys { get { return Params.Keys; } }

		public AdvParamSettingData GetValue(string key)
		{
			AdvParamSettingData data;
			return Params.TryGetValue(key, out data) ? data : null;
		}

		/// <summary>Whether the value can be set on the parameter: declared, and of its type.</summary>
		public bool CheckSetParameter(string key, object value)
		{
			AdvParamSettingData data = GetValue(key);
			if (data == null) return false;
			return data.Parameter == null || value == null || data.Parameter.GetType() == value.GetType();
		}

		public bool TrySetParameter(string key, object value)
		{
			if (!CheckSetParameter(key, value)) return false;
			GetValue(key).Parameter = value;
			return true;
		}
	}

	[Serializable]
	public partial class AdvParamSettingData
	{
		public object Parameter;
	}
}
