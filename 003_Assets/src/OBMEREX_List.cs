/*
 * Loads tab-separated parameter text into lists of items. Read takes the bytes from a TextAsset
 * given through SetAsset, or else from Resources under Param, splits each line on tabs and hands
 * the fields to a new T's Create. The message loader variant adds three per-language string
 * tables, filled through SetHashtable and looked up by SystemLanguage. Count, the indexer, SetText
 * and enumeration all need Read to have run first, since the list is created only there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;


///Listの基本クラス.
public class OBMEREX_ListBase
{
	public OBMEREX_ListBase() { }

	public virtual void Create(string[] values){}
	
	public virtual void SetText(){}
}


//指定した名前のattributeを付与したメンバだけ書き込む
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field, AllowMultiple = false)]
public class OBMEREX_List_Attribute : System.Attribute
{
	public enum	ListAttributeType
	{
		None = 0,
		Enable 	= 1,	//読み込んで書き込む.
		Disable			//読み込んで書き込まない.
	}
	
	private string				m_name;
	private ListAttributeType	m_attType;
	
	public OBMEREX_List_Attribute ( string _name, int _attType )
	{
		m_name 		= _name;
		// The raw int is cast without checking, so a value outside None, Enable and Disable is
		// kept as an unnamed enum value.
		m_attType 	= ( ListAttributeType )_attType;
	}
	
	public string Name { get {
		return m_name;
	}}
	
	public ListAttributeType Type { get {
		return m_attType;
	}}
}




public class OBMEREX_List_Message_Loader<T> : OBMEREX_Param_Loader<T> 
			where T : OBMEREX_ListBase, new()
{
	public Hashtable 	mHashtableJPN;
	public Hashtable 	mHashtableENG;
	public Hashtable 	mHashtableOTH;
	
	public OBMEREX_List_Message_Loader( string file_name ) : base( file_name )
	{
		InitHashtable();
	}

	protected void InitHashtable()
	{
		mHashtableJPN = new Hashtable();
		mHashtableENG = new Hashtable();
		mHashtableOTH = new Hashtable();
	}

	public void SetHashtable( string key, string jpn, string eng, string oth )
	{
		jpn = ReplaceLineCode(jpn);
		eng = ReplaceLineCode(eng);
		oth = ReplaceLineCode(oth);
		mHashtableJPN[ key ] = jpn;
		mHashtableENG[ key ] = eng;
		mHashtableOTH[ key ] = oth;
	}

	private	string ReplaceLineCode(string src)
	{
		// Turns each literal backslash-n pair into a real newline; empty pieces are dropped, so
		// "A\\nB" becomes A, newline, B, "A\\n\\nB" also gives a single newline, and a leading or
		// trailing pair vanishes.
		string[] words = src.Split(new string[]{"\\n"}, StringSplitOptions.RemoveEmptyEntries);

		string res = string.Empty;
		for(int i=0;i<words.Length;i++)
		{
			res += words[i];
			if(i+1 < words.Length)
				res += '\n';
		}
		return res;
	}

	public string GetText( SystemLanguage _Language, string key )
	{
		switch( _Language )
		{
		// Simplified Chinese reads the third table; a key missing from the table yields null, and
		// any other language yields an empty string.
		case SystemLanguage.Japanese : return (string)mHashtableJPN[key];
		case SystemLanguage.English  : return (string)mHashtableENG[key];
		case SystemLanguage.ChineseSimplified : return (string)mHashtableOTH[key];
		}
		return string.Empty;
	}

	public Hashtable GetTextTable( SystemLanguage _Language )
	{
		switch( _Language )
		{
		case SystemLanguage.Japanese : return mHashtableJPN;
		case SystemLanguage.English  : return mHashtableENG;
		case SystemLanguage.ChineseSimplified : return mHashtableOTH;
		}
		return null;
	}
}





public class OBMEREX_Param_Loader<T> : OBMEREX_IParam_Loader 
			where T : OBMEREX_ListBase, new()
{
	public List<T> 	mParamList;
	protected string			mFileName = string.Empty;
	protected TextAsset			mTextAsset;

	public OBMEREX_Param_Loader( string file_name )
	{
		mFileName = file_name;
	}



	public int Count{ get{ return mParamList.Count; }}

	//indexは負数にはしない//
	public object this[int index]
	{
		get { 
			// Out-of-range indexes are clamped: with 5 items, -3 reads item 0 and 9 reads item 4.
			if ( index <= 0 )
			{
				index = 0;
			}
			if ( index > mParamList.Count - 1 )
			{
				index = mParamList.Count - 1;
			}
			return mParamList[ index ];
		}
	}
	public void Read()
	{
		//データ読み込み前処理.
		ReadBegin();
		
		MemoryStream _Stream = new MemoryStream( LoadResource( mFileName ) );
		StreamReader _StreamReader = new StreamReader( _Stream );
		
		while ( _StreamReader.EndOfStream == false )
		{
			string line = _StreamReader.ReadLine();
			// Every line, including a blank one, becomes an item; a blank line reaches Create as a
			// single empty field.
			string[] values = line.Split( '\t' );
			ReadLine( values );
		}
		
		_StreamReader.Dispose();
		_Stream.Dispose();
	}

	public void SetAsset( TextAsset asset )
	{
		mTextAsset = asset;
	}
	
	public string GetFileName()
	{
		return mFileName;
	}

	//データ読み込み前処理.
	private void ReadBegin()
	{
		// Each Read starts from a fresh list, so reading again reloads the data rather than
		// appending to it.
		mParamList = new List <T>();
	}
	
	public void SetText()
	{
		for( int i = 0; i < mParamList.Count; i++ )
		{
			mParamList[i].SetText();
		}
	}
	
	
	protected virtual void ReadLine( string[] values )
	{
		T _item = new T();
		_item.Create( values );
		mParamList.Add( _item );
	}

	protected byte[] LoadResource( string file )
	{
		// An asset given through SetAsset takes priority over loading from Resources.
		if ( mTextAsset != null )
		{
			return mTextAsset.bytes;
		}
		else
		{
			var data = Resources.Load( "Param/" + file ) as TextAsset;
			return data.bytes;
		}
	}
	
	public IEnumerator<T> GetEnumerator()
	{
		foreach( var item in mParamList )
		{
			yield return item;
		}
	}
}
