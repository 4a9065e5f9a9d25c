using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class ShopDataManager : Singleton<ShopDataManager>
{
	// ========================================================================= //
	// Shop.

	//--------------------------------
	// GetShopListAPIのインデックス定義
	//--------------------------------
	public enum SHOPLISTDATACOLUMN
	{
		SHOPID = 0,
		NAME_JA,
		NAME_EN,
		NAME_ES,
		DATE_START,
		DATE_END,
		MAXCOUNT,
		SHOP_TYPE,
		BUY_LIMIT_NUM,
		ITEMID,
	}
	private ShopListData[] shoplistdatalist;

	//--------------------------------
	// GetShopDetailAPIのインデックス定義
	//--------------------------------
	public enum SHOPDETAILDATACOLUMN
	{
		ITEMID = 0,
		SHOPID,
		NAME_JA,
		NAME_EN,
		NAME_ES,
		DESCRIPTION_JA,
		DESCRIPTION_EN,
		DESCRIPTION_ES,
		COUNT,
		PRICE,
		DATE_START,
		DATE_END,
	}
	private ShopDetailData[] shopdetaildatalist;
	// ========================================================================= //
	// Gacha.

	private GachaListData[] gachalistdatalist;

	// ========================================================================= //
	// TollMedal.

	private ShopDetailData[] tollmedaldatalist;

	// ========================================================================= //
	// Consume items.

	private ConsumePriceList[] consumepricedatalist;
	private ShopDetailData[] consumepricelist_to_detaildata;

	// ========================================================================= //

	// ショップアイテム一覧
	private List<ShopItem> shopItemData = new List<ShopItem>();
    
	// プロパティ定義
	public List<ShopItem> ShopItems		{ get { List<ShopItem> result = new List<ShopItem>();
			foreach( ShopItem item in this.shopItemData )
			{
				if( item.IsViewList == true )
					result.Add( item );
			} return ( result ); } }
	/// <summary>
	/// Returns the live backing list, not a copy, so changes made by callers alter the manager's
	/// data.
	/// </summary>
	public List<ShopItem> AllShopItems	{ get { return ( this.shopItemData ); } }

	// ========================================================================= //
	// Payment.

	private int paymentid_puid;			// ユーザーID(閾値100000)
	private int paymentid_app_id;		// アプリ種別

	/// <summary>
	///	Shopで使用するアイテム一覧のgetter
	/// </summary>
	public ShopItem GetShopItem( int sellId )
	{
		// Returns the first matching item, or null when the sell id is absent or its item is not
		// marked for viewing.
		return ( this.shopItemData.Find( ( item ) =>
			{
				bool iv = true;
				return ( item.SellId == sellId && item.IsViewList == iv );
			} ) );
	}

	/// <summary>
	///	指定されたItemIdを持った商品情報を1つ返す
	///	（ガチャチケットやRoyalStickは複数毎含めて同名商品が複数種類存在するので、最小数の商品を返す）
	/// </summary>
	public ShopItem GetShopItemFromItemId( int itemId )
	{
		// Since the list is sorted by SellId, this yields the single-unit offer with the lowest
		// sell id; it returns null when only bundles of the item exist, and it ignores IsViewList.
		return ( this.shopItemData.Find( ( item ) =>
			{
				return ( item.ItemId == itemId && item.ItemNum == 1 );
			} ) );
	}
	/// <summary>
	///	表示対象の商品情報リストを返す
	/// </summary>
	public List<ShopItem> GetShopItemsFromItemId( int itemId )
	{
		List<ShopItem> result = new List<ShopItem>();
		foreach( ShopItem item in shopItemData )
		{
			if( item.IsViewList == true && item.ItemId == itemId )
				result.Add( item );
		}
		return result;
	}

	/// <summary>
	///	指定されたProductIdを持っている商品情報を返す
	/// </summary>
	public ShopItem GetShopItemFromProductId( string productId )
	{
		// Returns the first item whose product id is string-equal to the argument, or null.
		return ( this.shopItemData.Find( ( item ) =>
			{
				return ( item.ProductId == productId );
			} ) );
	}
	/// <summary>
	///	指定されたItemIdを返す
	/// </summary>
	public int GetItemIdFromProductId( string productId )
	{
		ShopItem item = this.GetShopItemFromProductId( productId );
		// A missing product id yields 0 instead of an exception.
		if( item == null )
			return ( 0 );
		return ( item.ItemId );
	}

	/// <summary>
	///	指定されたProductIdを持つ商品のSellIdを返す
	/// </summary>
	public int GetSellIdFromProductId( string productId )
	{
		ShopItem item = this.GetShopItemFromProductId( productId );
		if( item == null )
			return ( 0 );
		return ( item.SellId );
	}

	/// <summary>
	/// ShopItemのProductId配列
	/// </summary>
	public string[] GetProductIdArray()
	{
		// With no items this returns null rather than an empty array, so callers must check for
		// null; hidden items are included.
		if( shopItemData.Count == 0 )
		{
			return ( null );
		}
		string[] result = new string[shopItemData.Count];
		for( int i = 0; i < shopItemData.Count; ++i )
		{
			result[i] = shopItemData[i].ProductId;
		}
		return ( result );
	}

	/// <summary>
	/// shop_listの部分をモデルに変換
	/// </summary>
	public void UpdateShopList( JSONObject json )
	{
		// An invalid payload returns before Clear, so the previous catalogue stays intact.
		if( !Singleton<GlobalDataManager>.Instance.JsonDataCheck( json ) )
			return;

		// The list is rebuilt from scratch on each call and then sorted by ascending SellId after
		// both loops.
		this.shopItemData.Clear();
		for( int i = 0 ; i < json.list.Count ; ++i )
		{
			JSONObject tmpObj = (JSONObject)(json.list[ i ]);
			JSONObject sellListObj = tmpObj.GetField ( "sell_list" );
			for( int j = 0 ; j < sellListObj.list.Count ; ++j )
			{
				JSONObject tmpSellObj = (JSONObject)(sellListObj.list[ j ]);
				ShopItem shopItem = new ShopItem();
				// The shop id comes from the outer shop object and is copied onto each of its sell
				// entries; any field whose text is not an integer makes int.Parse throw, leaving
				// the list partly rebuilt.
				shopItem.ShopId = int.Parse( tmpObj.GetField ( "shop_id" ).ToString() );
				shopItem.SellId = int.Parse( tmpSellObj.GetField( "sell_id" ).ToString() );
				shopItem.ItemId = int.Parse( tmpSellObj.GetField( "item_id" ).ToString() );
				shopItem.ItemNum = int.Parse( tmpSellObj.GetField( "item_num" ).ToString() );
				shopItem.Price = int.Parse( tmpSellObj.GetField( "price" ).ToString() );
				shopItem.ItemSortId = int.Parse( tmpSellObj.GetField( "sort_no" ).ToString() );
				shopItem.ProductId = tmpSellObj.GetField( "product_id" ).ToString();

				// itemマスター取得
				ItemMaster itemMaster = Singleton<MasterDataManager>.Instance.GetItemMaster(shopItem.ItemId);
				// Sell entries whose item id has no master record are dropped without notice.
				if(itemMaster == null) continue;

				shopItem.SetItemMasterData();

				shopItem.ItemName = itemMaster.name_ja;
				shopItem.ItemDescription = itemMaster.description_ja;
				shopItem.ItemIconName_L = itemMaster.icon_l_name;
				shopItem.IsViewList = false;

				shopItemData.Add (shopItem);
			}
		}

		// ソート順で整列
		shopItemData.Sort( (mca1, mca2) => { return (mca1.SellId - mca2.SellId); });
	}

	/// <summary>
	/// Unicodeによるエンコード
	/// </summary>
	public static string ToUnicodeExpression( string str )
	{
		var chs = Encoding.Unicode.GetBytes( str );
		var expr = new StringBuilder();
		// Encoding.Unicode is UTF-16 little-endian, so each char gives two bytes, low byte first;
		// surrogate pairs come out as two escapes.
		for( int i = 0 ; i < chs.Length ; i += 2 ){
			expr.Append( @"\u" );
			expr.Append( string.Format( "{0:X2}{1:X2}", chs[i+1], chs[i] ) );
		}
		return expr.ToString();
	}

	/// <summary>
	/// Unicodeを日本語などの表示に復号化
	/// </summary>
	public static string ReverseToUniCode( string str )
	{
		IList list = new ArrayList();
		// Only a backslash-u followed by exactly four hex digits matches; any other text in the
		// input is dropped from the result.
		var regex = new Regex( @"(\\u){1}[0-9a-fA-F]{4}" );
		for ( var matched = regex.Match( str ); matched.Success; matched = matched.NextMatch() ) {
			list.Add( matched.Groups[0].Value.Replace( "\\u", string.Empty ) );
		}
		
		var result = new StringBuilder();
		foreach ( string s in list ) {
			// Each entry is four hex digits; "0041" gives upper 0x00 and lower 0x41, and those
			// bytes are passed low-first to the UTF-16 decoder, producing 'A'.
			var ch = s.ToCharArray();
			
			// 16進数2桁をbyteに変換。元々は #FF_FF_FF_FF の形 "FF"_FF を変換している
			var upper = Convert.ToByte( ch[0].ToString(), 16 ) * 16 + Convert.ToByte( ch[1].ToString(), 16 );
			
			// 16進数2桁をbyteに変換。元々は #FF_FF_FF_FF の形 FF_"FF" を変換している
			var lower = Convert.ToByte( ch[2].ToString(), 16 ) * 16 + Convert.ToByte( ch[3].ToString(), 16 );
			
			// 2つのbyteをエンコードとしてstringに変換。結果、逆ユニコード変換後の文字になる
			result.Append( Encoding.Unicode.GetString( new byte[2]{(byte)lower, (byte)upper} ) );
		}
		
		return result.ToString();
	}

	/// <summary>
	/// ショップ詳細一覧をすべて取得
	/// </summary>
	public ShopDetailData[] GetShopDataList() { return shopdetaildatalist; }

	/// <summary>
	/// 指定したshopIDをもったショップ詳細一覧を取得
	/// </summary>
	public ShopDetailData[] GetShopDataFromShopId(int shop_id)
	{
		// The first pass records matching indices so the result array can be sized exactly; order
		// is kept, and no match gives an empty array.
		int findnum = 0;
		ArrayList numList = new ArrayList();
		for (int i=0; i<shopdetaildatalist.Length; i++) {
			if (shopdetaildatalist[i].shop_id == shop_id) {
				numList.Add(i);
				findnum++;
			}
		}

		ShopDetailData[] tmpShopDetailArray = new ShopDetailData[findnum];
		for (int i=0; i<findnum; i++) {
			tmpShopDetailArray[i] = shopdetaildatalist[(int)numList[i]];
		}
		return tmpShopDetailArray;
	}

	/// <summary>
	/// 指定したShopIDの詳細商品リストを取得
	/// </summary>
	public ArrayList GetShopDetailData(int shopID)
	{
		ArrayList tmpArray = new ArrayList ();
		for ( int i=0; i<shopdetaildatalist.Length; i++ ) {
			// A shopID of 0 means every detail row is returned unfiltered.
			if ( shopID == 0 ) {
				tmpArray.Add( shopdetaildatalist[i] );
			} else {
				if ( shopdetaildatalist[i].shop_id == shopID ) {
					tmpArray.Add( shopdetaildatalist[i] );
				}
			}
		}
		return tmpArray;
	}

	// ========================================================================= //
	// Shop : 一覧.

	/// <summary>
	/// Shop一覧をすべて取得
	/// </summary>
	public ShopListData[] GetShopListDataList() { return shoplistdatalist; }

	/// <summary>
	/// 指定したshopIDをもった一覧を取得
	/// </summary>
	public ArrayList GetShopListData(int shopID)
	{
		ArrayList tmpArray = new ArrayList();
		for (int i=0; i<shoplistdatalist.Length; i++) {
			// As with the detail rows, a shopID of 0 returns every list row.
			if (shopID == 0) {
				tmpArray.Add (shoplistdatalist [i]);
			} else {
				if (shoplistdatalist [i].shop_id == shopID) {
					tmpArray.Add (shoplistdatalist [i]);
				}
			}
		}
		return tmpArray;
	}

	// ========================================================================= //

	/// <summary>
	/// 指定したプレゼントボックスアイコン画像をセットする（ロゴデータは伸ばす）
	/// @param spIcon アイコンスプライト
	/// </summary>
	public void LoadPresentIconForBoxData(int boxID, UISprite spIcon, ShopDetailData shopDetailData)
	{
		if (spIcon == null) {
			return;
		}

		// Any non-negative boxID returns here, so only negative ids reach the scaling step.
		if (boxID >= 0) {
			return;
		}

		// ロゴデータの場合はスプライト内の画像を伸ばしてみる
		if (shopDetailData != null) {
			float tmpScaleX = 1.0f;
			float tmpScaleY = 1.0f;
			// Resets the icon to unit scale in X and Y, with a Z scale of 0.
			spIcon.transform.localScale = new Vector3(tmpScaleY, tmpScaleX, 0f);
		}
	}

	// ========================================================================= //
	// Communication.

	/// <summary>
	/// 支払い関係の情報
	/// </summary>
	public void SetPaymentIDPuidAppid(JSONObject puid, JSONObject app_id)
	{
		// If either value is null, both stored ids keep their previous values; non-integer text
		// makes int.Parse throw.
		if(puid != null && app_id != null) {
			paymentid_puid = int.Parse( puid.ToString() );
			paymentid_app_id = int.Parse( app_id.ToString() );
		}
	}
	public int GetPaymentIDPuid() { return paymentid_puid; }
	public int GetPaymentIDAppid() { return paymentid_app_id; }

	/// <summary>
	/// 送られてきた数値をユニコード文字にする
	/// </summary>
	public string BitToString(string enc)
	{
		// Null, empty or "0" input returns the string "0".
		if(!string.IsNullOrEmpty(enc) && enc != "0") {
			// まずはデータサイズとして必要なサイズの配列を作成
			int byteNum = (enc.Length + 1) / 3;
			int[] intNum = new int[byteNum];
			string[] tmpChr = new string[byteNum];
			byte[] dump = new byte[byteNum];

			// [3 * px] + [1 * (px - 1)] = len の関係式から、px = (len + 1) / 3
			int tmpCount = 0;
			// enc～の文字列を2文字ずつに分解し、バイトデータを作る
			for (int i=0; i<enc.Length; i++) {
				char chara = enc [i];

				if (chara == '-') {
					continue;
				}

				// Positions 0, 3, 6 and so on start a pair, positions 1, 4, 7 finish it, and the
				// hyphens at 2, 5, 8 were skipped above.
				if (i % 3 == 0 || i == 0) {
					tmpChr [tmpCount] = "" + enc [i];
				} else {
					if (i % 3 == 1) {
						tmpChr [tmpCount] += enc [i];

						// Each finished pair is read as base 16, so "41" becomes 0x41.
						intNum [tmpCount] = Convert.ToInt32 (tmpChr [tmpCount], 16);
						dump [tmpCount] = (byte)intNum [tmpCount];
						tmpCount++;
					}
				}
			}

			// バイトからユニコード名を取得
			string tmpVal = System.Text.Encoding.Unicode.GetString (dump);
			// The bytes are decoded as UTF-16 little-endian, so "41-00-42-00" returns "AB".
			return tmpVal;
		} else {
			return "0";
		}
	}

	/// <summary>
	/// Sorts rows in place by ascending column 1, carrying column 0 along, and returns the same
	/// array instance.
	/// </summary>
	public int[,] sort(int[,] a)
	{
		this.mergeSort (a);
		return a;
	}

	private void merge(int[,] a1, int[,] a2, int[,] a)
	{
		int i1 = 0;
		int i2 = 0;

		// Length counts all elements, so Length / 2 is the row count for these two-column arrays.
		while (i1 < a1.Length / 2 || i2 < a2.Length / 2) {
			// The strict comparison takes the a2 row on equal keys, so rows with equal keys do not
			// keep their original order.
			if (i2 >= a2.Length / 2 || (i1 < a1.Length / 2 && a1[i1, 1] < a2[i2, 1])) {
				a[i1+i2, 0] = a1 [i1, 0];
				a[i1+i2, 1] = a1 [i1, 1];
				i1++;
			}
			else {
				a[i1+i2, 0] = a2 [i2, 0];
				a[i1+i2, 1] = a2 [i2, 1];
				i2++;
			}
		}
	}

	private void mergeSort(int[,] a)
	{
		// Arrays of zero or one row are already sorted and are left untouched.
		if (a.Length / 2 > 1) {
			// The first half gets the smaller share: 5 rows give n1 = 2 and n2 = 3.
			int n1 = a.Length / 2 / 2;
			int n2 = a.Length / 2 - n1;

			int[,] a1 = new int[n1,2];
			int[,] a2 = new int[n2,2];
			for (int i = 0; i < n1; i++) {
				a1[i, 0] = a[i, 0];
				a1[i, 1] = a[i, 1];
			}
			for (int i = 0; i < n2; i++) {
				a2[i, 0] = a[n1 + i, 0];
				a2[i, 1] = a[n1 + i, 1];
			}

			// Both halves are sorted as copies, then merge writes the combined order back into a.
			mergeSort(a1);
			mergeSort(a2);
			this.merge(a1, a2, a);
		}
	}
}
