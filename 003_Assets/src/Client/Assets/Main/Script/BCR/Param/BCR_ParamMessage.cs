/*
 * Turns one message sheet into three key-to-text tables: Japanese, English, and an "other" table
 * in which every key maps to an empty string. A key is read back by choosing the table from a
 * SystemLanguage value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BCR_ParamMessage
{
    private Hashtable m_hashtableJPN;
    private Hashtable m_hashtableENG;
    private Hashtable m_hashtableOTH;

	public BCR_ParamMessage(List<BCR_List_Message> a_messageList)
	{
		m_hashtableJPN = new Hashtable();
		m_hashtableENG = new Hashtable();
		m_hashtableOTH = new Hashtable();

		// Hashtable indexer assignment overwrites existing entries, so a duplicate key keeps the
		// text from its last row.
		foreach (var l_message in a_messageList)
		{
			m_hashtableJPN[l_message.key] = l_message.name_jp;
			m_hashtableENG[l_message.key] = l_message.name_en;
			m_hashtableOTH[l_message.key] = string.Empty;
		}
	}

	public string GetText(SystemLanguage a_language, string a_key)
	{
		switch (a_language)
		{
			case SystemLanguage.Japanese:
				// A key absent from the table gives null here, not an empty string.
				return (string)m_hashtableJPN[a_key];
			case SystemLanguage.English:
				return (string)m_hashtableENG[a_key];
			case SystemLanguage.Unknown:
				return (string)m_hashtableOTH[a_key];
			// Any language other than Japanese, English or Unknown gets an empty string without a
			// lookup.
			default:
				return string.Empty;
		}
	}

	public Hashtable GetTextTable(SystemLanguage a_language)
	{
		switch (a_language)
		{
			case SystemLanguage.Japanese:
				return m_hashtableJPN;
			case SystemLanguage.English:
				return m_hashtableENG;
			case SystemLanguage.Unknown:
				return m_hashtableOTH;
			default:
				// Unsupported languages give null here, unlike GetText, which gives an empty
				// string.
				return null;
		}
	}
}
