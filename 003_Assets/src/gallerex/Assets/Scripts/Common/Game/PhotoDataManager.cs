/*
 * Keeps the photobook state: StagePhoto entries built from the photo master and grouped by stage,
 * plus a list of acquisition results for display. UpdatePhotoDatas rebuilds the grouped list from
 * the master, then overlays the user's photo levels. UpdateUserPhotoData overlays levels and also
 * records acquisition results. UpdateGachaList marks stages as having a gacha. The other updates
 * only change entries already in allPhotoData, so UpdatePhotoDatas must run first, and calling it
 * again discards gacha settings and the event entry.
 */
using System;
using System.Collections.Generic;

public class PhotoDataManager : Singleton<PhotoDataManager>
{
    #region Predicates
    /// <summary>イベント用StagePhoto検索に使用</summary>
    static bool p_GetPhotoFind_Type(StagePhoto photo) { return photo.Type == 2; }
    #endregion
    /// <summary>全てのステージ情報</summary>
    List<StagePhoto> allPhotoData = new List<StagePhoto>();
    /// <summary>今回動的に獲得したフォトブックの情報</summary>
    List<GetPhotoResult> allGetPhotoData = new List<GetPhotoResult>();
    public bool IsLevelUp { get; set; }
    /// <summary>全てのステージ情報</summary>
    public List<StagePhoto> AllPhotoData { get { return allPhotoData; } }
    /// <summary>今回動的に獲得したフォトブックの情報</summary>
    public List<GetPhotoResult> AllGetPhotoData { get { return allGetPhotoData; } }
    /// <summary>
    /// Set to true once an acquisition result is recorded; nothing here sets it back to false.
    /// </summary>
    public bool IsLoadPhoto { get; set; }
    /// <summary>
    /// 指定のステージフォトブック情報取得
    /// </summary>
    /// <param name="stageId">ステージフォトブックID</param>
    public StagePhoto GetStagePhotoData(int stageId)
    {
        // Returns the first entry with that id, or null; id 0 groups every photo whose master type
        // is not 1.
        return allPhotoData.Find((photo) => photo.StageId == stageId);
    }
    /// <summary>
    /// イベント専用のステージフォトブック情報取得
    /// </summary>
    public StagePhoto GetStagePhotoDataFromEventType()
    {
        return allPhotoData.Find(p_GetPhotoFind_Type);
    }

    /// <summary>
    /// フォトブック情報更新
    /// </summary>
    /// <param name="json">フォトブック情報</param>
    public void UpdateUserPhotoData(JSONObject json)
    {
        // Results are cleared before the JSON check, so a rejected payload leaves an empty list
        // rather than the previous call's results.
        allGetPhotoData.Clear();

        if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
            return;

        _SetUserPhotoData(json, true);
    }

    /// <summary>
    /// フォトブック情報更新
    /// </summary>
    /// <param name="json">フォトブック情報</param>
    public void UpdatePhotoDatas(JSONObject json)
    {
        // Rebuilding from the master drops earlier user levels, gacha flags and the event entry
        // created by UpdateGachaList.
        allPhotoData.Clear();
        _SetAllPhotoMaster();

        if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
            return;

        _SetUserPhotoData(json, false);
    }
    /// <summary>全てのステージフォトブックマスタデータ格納を登録</summary>
    void _SetAllPhotoMaster()
    {
        foreach (var photoMaster in Singleton<MasterDataManager>.Instance.PhotoMaster)
        {
            int stageId             = _GetStageId(photoMaster.photo_id, photoMaster);
            // The first master row for a stage creates its StagePhoto and later rows append to it,
            // so each stage id appears once in the rebuilt list.
            StagePhoto stagePhoto   = allPhotoData.Find(( photo ) => photo.StageId == stageId);
            if (stagePhoto == null)
            {
                stagePhoto = new StagePhoto(stageId);
                stagePhoto.AddPhoto(_GetInitPhotoData(photoMaster));
                allPhotoData.Add(stagePhoto);
            }
            else
                stagePhoto.AddPhoto(_GetInitPhotoData(photoMaster));
        }
    }
    /// <summary>ユーザーのステージフォトブックマスタデータ上書きを登録</summary>
    void _SetUserPhotoData(JSONObject json, bool getPhoto = false)
    {
        for (int i = 0; i < json.list.Count; ++i)
        {
            // 次ユーザー管理 
            JSONObject nextJson = (JSONObject)json.list[i];
            long photoId        = long.Parse(nextJson.GetField("photo_id").ToString());
            PhotoMaster photoMaster = Singleton<MasterDataManager>.Instance.GetPhotoMaster(photoId);
            // Photo ids missing from the master get no level update and no result.
            if (photoMaster == null)
                continue;
            int stageId           = _GetStageId(photoId, photoMaster);
            int photoLv         = int.Parse(nextJson.GetField("photo_lv").ToString());

            
            // 該当ステージのフォトブック情報取得
            StagePhoto stagePhoto = allPhotoData.Find((photo) => photo.StageId == stageId);
            // With no StagePhoto for the stage, the level update is skipped, but a result is still
            // recorded when getPhoto is set.
            if (stagePhoto != null)
                stagePhoto.UpdateUserPhoto(photoId, photoLv, photoMaster);

            if (getPhoto)
            {
                _SetPhotoResult(photoId, photoLv, photoMaster.voice_release_lv);
                IsLoadPhoto = true;
            }
        }
    }

    /// <summary>獲得したフォトブックの結果を登録</summary>
    void _SetPhotoResult(long photoId, int photoLv, int voiceUnlockLv)
    {
        // 次に表示するフォトブック
        GetPhotoResult nextPhoto    = new GetPhotoResult();
        nextPhoto.PhotoId           = photoId;
        int prevLv = 0;
        // Levels of 999 and above keep prevLv at 0 and count as a first acquisition. Example:
        // photoLv 1 gives prevLv 0 and IsFirstGet true; photoLv 3 gives prevLv 2, IsFirstGet
        // false, IsLevelUp true.
        if( photoLv < 999)
        {
            prevLv = photoLv - 1;
            if( prevLv <= 0)
                prevLv = 0;
        }
        nextPhoto.PrevPhotoLevel    = prevLv;
        nextPhoto.NowPhotoLevel     = photoLv;
        if (prevLv == 0)
        {
            nextPhoto.IsFirstGet    = true;
            nextPhoto.IsLevelUp     = false;
        }
        else
        {
            nextPhoto.IsFirstGet    = false;
            nextPhoto.IsLevelUp     = prevLv == photoLv ? false : true;
        }
        // Needs a positive unlock level already reached: unlock level 3 with photoLv 5 gives true;
        // unlock level 0 always gives false.
        nextPhoto.IsVoiceUnlock     = voiceUnlockLv > 0 && voiceUnlockLv <= photoLv;
        allGetPhotoData.Add(nextPhoto);
    }
    /// <summary>初期フォトブック情報作成</summary>
    Photo _GetInitPhotoData(PhotoMaster photoMaster)
    {
        Photo photo = new Photo();
        photo.InitPhotoData(photoMaster);
        return photo;
    }

    int _GetStageId(long photoId, PhotoMaster photoMaster)
    {
        int type = photoMaster.type;

        // Only type 1 uses the master's stage number; every other type maps to stage 0.
        if (type == 1)
            return photoMaster.stage;
        else
            return 0;
    }

    public void UpdateGachaList(JSONObject json)
    {
        // Only the stage 0 entry is reset here; other entries keep the gacha settings they already
        // had.
        StagePhoto eventStagePhoto = GetStagePhotoData(0);
        if (eventStagePhoto != null) eventStagePhoto.ResetGachaData();

        if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
            return;

        for (int i = 0; i < json.list.Count; ++i)
        {
            // 次ユーザー管理 
            JSONObject nextJson = (JSONObject)json.list[i];
            // stage_id, price and type are optional and default to 0, so an entry without stage_id
            // applies to stage 0.
            int gachaId = int.Parse(nextJson.GetField("gacha_id").ToString());
            int stageId = 0;
            if(nextJson.HasField("stage_id"))
            {
                stageId = int.Parse(nextJson.GetField("stage_id").ToString());
            }
            int num = 0;
            if(nextJson.HasField("price"))
            {
                num = int.Parse(nextJson.GetField("price").ToString());
            }
            int type = 0;
            if(nextJson.HasField("type"))
            {
                type = int.Parse(nextJson.GetField("type").ToString());
            }

            // typeを参照して分岐
            if(type == 2)
            {
                // typeがイベント用の場合
                StagePhoto eventPhoto = Singleton<PhotoDataManager>.Instance.GetStagePhotoDataFromEventType();
                // All type-2 entries share one event StagePhoto with stage id 9999, created on
                // first use and found later by its Type, so each later type-2 entry overwrites it.
                if(eventPhoto == null)
                {
                    eventPhoto = new StagePhoto(9999);
                    _SetEventGacha(eventPhoto, gachaId, stageId, num, type);
                    allPhotoData.Add(eventPhoto);
                }
                else
                    _SetEventGacha(eventPhoto, gachaId, stageId, num, type);
                continue;
            }
            else
                _SetGacha(gachaId, stageId, num, type);
        }
    }

    void _SetEventGacha(StagePhoto eventStagePhoto, int gachaId, int stageId, int num, int type)
    {
        eventStagePhoto.GachaId =  gachaId;
        eventStagePhoto.GachaFilm = num;
        eventStagePhoto.IsGachaUnlock = true;
        eventStagePhoto.Type = type;
    }

    void _SetGacha(int gachaId, int stageId, int num, int type)
    {
        // Every entry with a matching stage id is updated; if none matches, the gacha entry has no
        // effect.
        foreach (var stagePhoto in allPhotoData)
        {
            if(stagePhoto.StageId == stageId)
            {
                stagePhoto.GachaId =  gachaId;
                stagePhoto.GachaFilm = num;
                stagePhoto.IsGachaUnlock = true;
                stagePhoto.Type = type;
            }
        }
    }

    public int GetPhotoSerialNo(long photoId)
    {
        var photoMaster = Singleton<MasterDataManager>.Instance.GetPhotoMaster(photoId);
        // Returns 0 when the photo id has no master row.
        return (photoMaster != null)? photoMaster.serial_no : 0;
    }
}
