/*
 * Localized message lookup split into named sheets. Initialize builds one BCR_ParamMessage per
 * sheet list. GetMessage resolves a sheet and key in the current or a given language. If the first
 * lookup fails, it retries once with a trailing control character removed from the key. Unknown
 * sheets, empty keys and failed lookups all give an empty string.
 */
using UnityEngine;

public class BCR_ParamMessageManager : OBMEREX_SingletonMonoBehaviour<BCR_ParamMessageManager>
{
	public enum Sheet
	{
		None,
		System,
		Menu,
		Location,
		Vehicle,
		Weapon,
		BD,
		BDEMenu,
		BDObject,
		Button,
	}

	[SerializeField] private BCR_ParamMessageList m_messageList;

	private BCR_ParamMessage m_armsMessage;
	private BCR_ParamMessage m_bdMessage;
	private BCR_ParamMessage m_bdObjectMessage;
	private BCR_ParamMessage m_bdeMenuMessage;
	private BCR_ParamMessage m_locationMessage;
	private BCR_ParamMessage m_menuMessage;
	private BCR_ParamMessage m_systemMessage;
	private BCR_ParamMessage m_weaponMessage;
	private BCR_ParamMessage m_buttonMessage;

	protected override void Initialize()
	{
		// All nine tables must be built here before any GetMessage call, since the lookup
		// dereferences them without checks.
		m_armsMessage      = new BCR_ParamMessage(m_messageList.arms.list);
		m_bdMessage        = new BCR_ParamMessage(m_messageList.bd.list);
		m_bdObjectMessage  = new BCR_ParamMessage(m_messageList.bdObject.list);
		m_bdeMenuMessage   = new BCR_ParamMessage(m_messageList.bdeMenu.list);
		m_locationMessage  = new BCR_ParamMessage(m_messageList.location.list);
		m_menuMessage      = new BCR_ParamMessage(m_messageList.menu.list);
		m_systemMessage    = new BCR_ParamMessage(m_messageList.system.list);
		m_weaponMessage    = new BCR_ParamMessage(m_messageList.weapon.list);
		m_buttonMessage    = new BCR_ParamMessage(m_messageList.button.list);
	}

	public string GetMessage(Sheet a_sheet, string a_key)
	{
		// The language comes from BCR_MainSystem at each call, so a language change takes effect
		// on the next lookup.
		var l_language = OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance.GetLanguage();
		return GetMessage(l_language, a_sheet, a_key);
	}

	public string GetMessage(SystemLanguage a_language, Sheet a_sheet, string a_key)
	{
		// A starting count of 1 allows two lookups, at counts 1 and 0. The call at -1 returns
		// empty.
		return _GetMessage(a_language, a_sheet, a_key, 1);
	}

	private string _GetMessage(SystemLanguage a_language, Sheet a_sheet, string a_key, int a_count)
	{
		string l_value = string.Empty;

		if (a_count < 0)
		{
			return string.Empty;
		}

		if (string.IsNullOrEmpty(a_key))
		{
			return string.Empty;
		}

		l_value = __GetMessage_(a_language, a_sheet, a_key);
		if (false == string.IsNullOrEmpty(l_value))
		{
			return l_value;
		}

		// Keys can carry a trailing control character. For example, "TITLE\r" that is not found is
		// retried as "TITLE". If the last character is not a control character, the retry repeats
		// the same key.
		char l_end = a_key[a_key.Length - 1];
		if (char.IsControl(l_end))
		{
			a_key = a_key.Remove(a_key.Length - 1, 1);
		}

		return _GetMessage(a_language, a_sheet, a_key, --a_count);
	}

	private string __GetMessage_(SystemLanguage a_language, Sheet a_sheet, string a_key)
	{
		string l_value = string.Empty;
		switch (a_sheet)
		{
			case Sheet.System:
				l_value = m_systemMessage.GetText(a_language, a_key);
				break;
			case Sheet.Menu:
				l_value = m_menuMessage.GetText(a_language, a_key);
				break;
			case Sheet.Location:
				l_value = m_locationMessage.GetText(a_language, a_key);
				break;
			case Sheet.Vehicle:
				// Sheet.Vehicle reads the table built from the weapon list, and Sheet.Weapon reads
				// the one built from the arms list.
				l_value = m_weaponMessage.GetText(a_language, a_key);
				break;
			case Sheet.Weapon:
				l_value = m_armsMessage.GetText(a_language, a_key);
				break;
			case Sheet.BD:
				l_value = m_bdMessage.GetText(a_language, a_key);
				break;
			case Sheet.BDEMenu:
				l_value = m_bdeMenuMessage.GetText(a_language, a_key);
				break;
			case Sheet.BDObject:
				l_value = m_bdObjectMessage.GetText(a_language, a_key);
				break;
			case Sheet.Button:
				l_value = m_buttonMessage.GetText(a_language, a_key);
				break;
		}

		return l_value;
	}
}
