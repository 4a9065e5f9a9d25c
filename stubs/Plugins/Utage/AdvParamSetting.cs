// Stand-in for Utage's scenario parameter settings (Madnesslabo's Utage scenario engine asset, not served): named parameters, which the
// scenario data declares; none is here, so a parameter is declared by the first value set on it, and a later value must be of its type.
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

		/// <summary>Whether the value can be set on the parameter: a new one, or of its type.</summary>
		public bool CheckSetParameter(string key, object value)
		{
			AdvParamSettingData data = GetValue(key);
			return data == null || data.Parameter == null || value == null || data.Parameter.GetType() == value.GetType();
		}

		public bool TrySetParameter(string key, object value)
		{
			if (!CheckSetParameter(key, value)) return false;
			if (GetValue(key) == null) Params[key] = new AdvParamSettingData();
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
