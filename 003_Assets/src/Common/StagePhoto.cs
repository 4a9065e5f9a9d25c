/*
 * Keeps one stage's photo list together with its gacha settings. Photos are added with AddPhoto
 * and found by area and type or by photo id. UpdateUserPhoto reinitialises an existing photo from
 * a PhotoMaster and a level, and ResetGachaData clears the gacha fields. GetPhotoResult is a
 * separate record describing one photo acquisition, with its levels before and after and its
 * flags.
 */
using System;
using System.Collections.Generic;

public class GetPhotoResult
{
    public long PhotoId{ get; set; }

    public int PrevPhotoLevel{ get; set; }

    public int NowPhotoLevel{ get; set; }

    public bool IsFirstGet{ get; set; }

    public bool IsLevelUp{ get; set; }

    public bool IsVoiceUnlock{ get; set; }
}

public class StagePhoto
{
    private List<Photo> photoList = new List<Photo>();

    public StagePhoto()
    {
    }

    public StagePhoto(int stageId)
    {
        StageId = stageId;
    }

    public List<Photo> PhotoList
    {
        get { return photoList;}
    }

    public int StageId{ get; set; }

    public bool IsGachaUnlock{ get; set; }

    public int GachaId { get; set; }

    public int MissionId { get; set; }

    public int GachaFilm { get; set; }

    public int Type { get; set; }

    /// <summary>
    /// 指定したエリアに該当する写真情報を返します。
    /// </summary>
    /// <param name="areaId"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public Photo GetPhotoData(int areaId, int type)
    {
        // A photo matches only when both AreaId and PhotoType are equal. The first match is
        // returned, or null.
        return photoList.Find((Photo photo) => { return photo.AreaId == areaId && photo.PhotoType == type; });
    }

    /// <summary>
    /// 指定した写真IDに該当する写真情報を返します。
    /// </summary>
    /// <param name="photoId"></param>
    /// <returns></returns>
    public Photo GetPhotoData(long photoId)
    {
        // Overload keyed on the long photo id. An int argument also binds here, through implicit
        // widening.
        return photoList.Find((photo) => { return photo.PhotoId == photoId; });
    }

    /// <summary>
    /// 写真登録
    /// </summary>
    public void AddPhoto(Photo photo)
    {
        photoList.Add(photo);
    }

    /// <summary>
    /// 写真を更新する
    /// </summary>
    /// <param name="photoId"></param>
    /// <param name="photoLv"></param>
    /// <param name="photoMaster"></param>
    public void UpdateUserPhoto(long photoId, int photoLv, PhotoMaster photoMaster)
    {
        // An unknown photoId makes this a no-op, and no photo is added.
        Photo photo = photoList.Find((Photo p) => p.PhotoId == photoId);
        if (photo == null)
        {
            return;
        }
        photo.InitUserData(photoMaster, photoLv);
    }

    /// <summary>
    /// ガチャの状態をリセットする
    /// </summary>
    public void ResetGachaData()
    {
        // Only the three gacha fields are reset. MissionId and Type keep their values.
        IsGachaUnlock = false;
        GachaId = 0;
        GachaFilm = 0;
    }
}
