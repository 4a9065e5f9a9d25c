/*
 * Holds the player's items parsed from server JSON, along with the items a mission result gave.
 * UpdateUserItems replaces the whole list, while UpdateUserItem and UpdateUserGivenItem change
 * counts through _SetUserItemNum. SetSnapShotItem copies the counts beforehand so a result can
 * compare old counts with new ones. Photo entries are stored as item PHOTO_ITEM_ID with count 1,
 * keep their photo id separately and are never added to held counts. Each parser expects an array
 * of objects and reads their fields by name with int.Parse or long.Parse.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 所持アイテムのデータマネージャ
/// </summary>
public class ItemDataManager : Singleton<ItemDataManager>
{
    /// <summary>フォトカードのアイテムID（配布物がフォトの時）</summary>
    const int PHOTO_ITEM_ID = 1006;

    /// <summary>所持アイテム</summary>
    List<Item> userItemList = new List<Item>();
    /// <summary>バトル前に控えた所持数（アイテムID→個数）</summary>
    Dictionary<int, int> snapShotItemNum = new Dictionary<int, int>();
    /// <summary>ミッション結果で配布されたアイテム</summary>
    List<GivenItem> userResultGivenItemList = new List<GivenItem>();

    /// <summary>シリアルコードで最後に受け取ったアイテム</summary>
    public SerialItem SerialItem { get; private set; }

    /// <summary>ミッション結果で配布されたアイテム</summary>
    public List<GivenItem> UserResultGivenItemData { get { return userResultGivenItemList; } }

    /// <summary>
    /// アイテム取得（itemListがnullなら所持アイテムから）
    /// </summary>
    public Item GetUserItem(int itemId, List<Item> itemList = null)
    {
        List<Item> list = itemList ?? userItemList;
        // Returns the first matching item or null; any later duplicates are ignored.
        return list.Find((item) => item.ItemId == itemId);
    }

    /// <summary>
    /// アイテム所持数取得（itemListがnullなら所持アイテムから）
    /// </summary>
    public int GetUserItemNum(int itemId, List<Item> itemList = null)
    {
        Item item = GetUserItem(itemId, itemList);
        // Items that are not held count as 0.
        return item != null ? item.ItemNum : 0;
    }

    /// <summary>
    /// 現在の所持数を控える（リザルトで増減を見せるため）
    /// </summary>
    public void SetSnapShotItem()
    {
        snapShotItemNum.Clear();
        foreach (Item item in userItemList)
        {
            // Indexer assignment, so a repeated ItemId keeps its last count.
            snapShotItemNum[item.ItemId] = item.ItemNum;
        }
    }

    /// <summary>
    /// 控えた所持数
    /// </summary>
    public int GetSnapShotItemNum(int itemId)
    {
        int num;
        // Items that were not held at snapshot time give 0.
        return snapShotItemNum.TryGetValue(itemId, out num) ? num : 0;
    }

    /// <summary>
    /// 所持アイテム一覧更新（user_item: [{item_id, num}]）
    /// </summary>
    public void UpdateUserItems(JSONObject json)
    {
        // The list is cleared before the check, so JSON that fails JsonDataCheck leaves no items
        // held.
        userItemList.Clear();

        if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
            return;

        for (int i = 0; i < json.list.Count; i++)
        {
            JSONObject data = (JSONObject)json.list[i];
            Item item = new Item();
            item.SetItemData(int.Parse(data.GetField("item_id").ToString()), int.Parse(data.GetField("num").ToString()));
            userItemList.Add(item);
        }
    }

    /// <summary>
    /// アイテム使用後の所持数更新（item_list: [{item_id, num}]）
    /// </summary>
    public void UpdateUserItem(JSONObject json)
    {
        if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
            return;

        // Not cleared first: listed items get the given count as an absolute value, and unlisted
        // ones stay. For example, held {3:5, 7:2} with [{3,4}] becomes {3:4, 7:2}.
        for (int i = 0; i < json.list.Count; i++)
        {
            JSONObject data = (JSONObject)json.list[i];
            _SetUserItemNum(int.Parse(data.GetField("item_id").ToString()), int.Parse(data.GetField("num").ToString()));
        }
    }

    /// <summary>
    /// シリアルコードで受け取ったアイテム（serial_data: {category, value, num, serial_type}）
    /// </summary>
    public void UpdateSerialItem(JSONObject json)
    {
        if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
            return;

        SerialItem serialItem = new SerialItem();
        int category = int.Parse(json.GetField("category").ToString());
        // For a photo, value is the photo id read as a long, and num is not read.
        if (category == (int)PRESENTCATEGORY.PHOTO)
        {
            serialItem.PhotoId = long.Parse(json.GetField("value").ToString());
            serialItem.SetItemData(PHOTO_ITEM_ID, 1);
        }
        else
        {
            serialItem.SetItemData(int.Parse(json.GetField("value").ToString()), int.Parse(json.GetField("num").ToString()));
        }
        // serial_type is stored as the JSON field's ToString text.
        serialItem.SerialType = json.GetField("serial_type").ToString();
        SerialItem = serialItem;
    }

    /// <summary>
    /// 配布されたアイテムを所持数に加える（given_item: [{category, value, num}]）
    /// </summary>
    public void UpdateUserGivenItem(JSONObject json)
    {
        if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
            return;

        foreach (GivenItem given in _ParseGivenItems(json))
        {
            // Photos are skipped, so their entry never adds to item PHOTO_ITEM_ID.
            if (given.Category == (int)PRESENTCATEGORY.PHOTO)
                continue;
            // Adds to the current count; for example, held 3 and given 2 gives 5, and an item not
            // held starts from 0 and is appended.
            _SetUserItemNum(given.ItemId, GetUserItemNum(given.ItemId) + given.ItemNum);
        }
    }

    /// <summary>
    /// ミッション結果で配布されたアイテム（result_given_item: [{category, value, num}]）
    /// </summary>
    public void UpdateUserResultGivenItem(JSONObject json)
    {
        // Cleared first, so a failed check leaves the result list empty.
        userResultGivenItemList.Clear();

        if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
            return;

        userResultGivenItemList.AddRange(_ParseGivenItems(json));
    }

    /// <summary>
    /// アイテム使用APIの送信文字列（param1, param2 はアイテムごとの対象：キャラクターID、エリアID）
    /// </summary>
    public string MakeItemUseStr(int itemId, int itemNum, object param1, object param2)
    {
        // For example, itemId 5, num 2, param1 10 and param2 null give
        // {"item_id":5,"num":2,"param1":10}; the params are appended in their string form.
        StringBuilder sb = new StringBuilder("{\"item_id\":" + itemId + ",\"num\":" + itemNum);
        if (param1 != null)
            sb.Append(",\"param1\":" + param1);
        if (param2 != null)
            sb.Append(",\"param2\":" + param2);
        sb.Append("}");
        return sb.ToString();
    }

    void _SetUserItemNum(int itemId, int num)
    {
        // Sets an absolute count and appends a new item when none with that id is held.
        Item item = GetUserItem(itemId);
        if (item == null)
        {
            item = new Item();
            item.SetItemData(itemId, num);
            userItemList.Add(item);
        }
        else
        {
            item.ItemNum = num;
        }
    }

    List<GivenItem> _ParseGivenItems(JSONObject json)
    {
        List<GivenItem> list = new List<GivenItem>();
        for (int i = 0; i < json.list.Count; i++)
        {
            JSONObject data = (JSONObject)json.list[i];
            GivenItem given = new GivenItem();
            given.Category = int.Parse(data.GetField("category").ToString());
            if (given.Category == (int)PRESENTCATEGORY.PHOTO)
            {
                // フォトカードはアイテムID1006で数は1
                given.PhotoId = long.Parse(data.GetField("value").ToString());
                given.SetItemData(PHOTO_ITEM_ID, 1);
            }
            else
            {
                // Other categories use value as the item id and num as its count.
                given.SetItemData(int.Parse(data.GetField("value").ToString()), int.Parse(data.GetField("num").ToString()));
            }
            list.Add(given);
        }
        return list;
    }
}
