/*
 * Keeps the game's local save data as JSON in encrypted player prefs: one system-options object
 * and a list of per-user records. Initialize sets the keys and loads both. Every setter changes
 * memory and then writes its whole section back at once. SetupCurrentUserSaveData must run before
 * any favourite or read-info call, because those calls go through mpCurrentUserData, which stays
 * null until then.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class BCR_LocalSaveManager: OBMEREX_SingletonMonoBehaviour<BCR_LocalSaveManager>
{
    // member


    BCR_LocalSaveSystemData     mSystemData = new BCR_LocalSaveSystemData();
    /// <summary>
    /// Each entry holds one user's data, matched by GCID in _SetupCurrentUserSaveData.
    /// </summary>
    List<BCR_LocalSaveUserData> mUserDatas  = new List<BCR_LocalSaveUserData>();

    BCR_LocalSaveUserData       mpCurrentUserData;

    //ＳＡＶＥキー
    string mSystemDataStr   = "mSystemData";
    string mUserDatasStr    = "mUserDatas";

    /// <summary>
    /// Set by CheckDataError when a stored section is empty; SetDataError lets other code change
    /// it.
    /// </summary>
    bool mDataError = false;

    // method

    public bool GetOptionBGM()
    {
        return mSystemData.GetOptionBGM();
    }

    public void SetOptionBGM(bool flag)
    {
        mSystemData.SetOptionBGM(flag);
        SaveSystemData();
    }

    public bool GetOptionSE()
    {
        return mSystemData.GetOptionSE();
    }

    public void SetOptionSE(bool flag)
    {
        mSystemData.SetOptionSE(flag);
        SaveSystemData();
    }

    public bool IsErrorData()
    {
        return mDataError;
    }

    public void SetDataError(bool flag)
    {
        mDataError = flag;
    }


    public void SetupCurrentUserSaveData(string gcid = null)
    {
        _SetupCurrentUserSaveData(gcid);
    }

    public void SetFavoriteWeapon(int weapon_id, bool flag)
    {
        mpCurrentUserData.SetFavoriteWeapon(weapon_id, flag);
        SaveUserDatas();
    }

    public void SetFavoriteVehicle(int vhicle_id, bool flag)
    {
        mpCurrentUserData.SetFavoriteVehicle(vhicle_id, flag);
        SaveUserDatas();
    }

    public bool IsFavoriteWeapon(int weapon_id)
    {
        return mpCurrentUserData.IsFavoriteWeapon(weapon_id);
    }

    public bool IsFavoriteVehicle(int vhicle_id)
    {
        return mpCurrentUserData.IsFavoriteVehicle(vhicle_id);
    }

    public void SetReadInfo(int id)
    {
        mpCurrentUserData.SetReadInfo(id);
        SaveUserDatas();
    }

    public bool IsReadInfo(int id)
    {
        return mpCurrentUserData.IsReadInfo(id);
    }

    protected override void Initialize()
    {
        // The keys are assigned before the two loads below, which read through the same class.
        OBMEREX_EncryptedPlayerPrefs.keys = new string[] { "KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5" };

        LoadSystemData();
        LoadUserDatas();
    }

    private void LoadSystemData()
    {
        if (OBMEREX_EncryptedPlayerPrefs.HasKey(mSystemDataStr))
        {
            string str = OBMEREX_EncryptedPlayerPrefs.GetString(mSystemDataStr);
            // An empty or null string wipes all player prefs and leaves the default options in
            // place.
            if(CheckDataError(str,"Error : SystemData Alteration!!"))
            {
                return;
            }

			// Replaces the whole object, so options missing from the JSON take the constructor
			// defaults.
			mSystemData = JsonMapper.ToObject<BCR_LocalSaveSystemData>(str);

        }
    }

    private void SaveSystemData()
    {
        OBMEREX_EncryptedPlayerPrefs.SetString(mSystemDataStr, JsonMapper.ToJson(mSystemData));
        // PlayerPrefs.Save writes to disk now instead of at quit, so a change survives a crash.
        PlayerPrefs.Save();
    }

    private void LoadUserDatas()
    {
        if (OBMEREX_EncryptedPlayerPrefs.HasKey(mUserDatasStr))
        {
            string str = OBMEREX_EncryptedPlayerPrefs.GetString(mUserDatasStr);
            if(CheckDataError(str,"Error : UserData Alteration!!"))
            {
                return;
            }
            // Likewise, the whole list is replaced by what was stored.
            mUserDatas = JsonMapper.ToObject<List<BCR_LocalSaveUserData>>(str);
        }
    }

    private void SaveUserDatas()
    {
        OBMEREX_EncryptedPlayerPrefs.SetString(mUserDatasStr, JsonMapper.ToJson(mUserDatas));
        PlayerPrefs.Save();
    }

    void _SetupCurrentUserSaveData(string gcid)
    {
        // string.Equals also matches two nulls, so the default null gcid finds or creates one
        // shared record.
        BCR_LocalSaveUserData data = mUserDatas.Find
        (
            delegate(BCR_LocalSaveUserData c)
            {
                return string.Equals(gcid, c.GetGCID());
            }
        );
        if (data != null)
        {
            mpCurrentUserData = data;
        }
        else
        {
            // An unknown GCID gets a fresh record, added to the list and saved right away, so the
            // next start finds it.
            mpCurrentUserData = CreateNewUser(gcid);
            SaveUserDatas();
        }
    }

    BCR_LocalSaveUserData CreateNewUser(string gcid)
    {
		
        BCR_LocalSaveUserData ret = new BCR_LocalSaveUserData();
        ret.SetGCID(gcid);
        mUserDatas.Add(ret);
        LOG(" CreateNewUser()");

        return ret;
    }

    void LOG(string txt)
    {
    }

    bool CheckDataError(string _str,string _errorMsg)
    {
        // The flag is reset on each call, so after Initialize it reflects only the last check that
        // ran.
        mDataError = false;
        if (string.IsNullOrEmpty(_str))
        {

            PlayerPrefs.DeleteAll();
            mDataError = true;
        }
        
        return mDataError;
    }

    /// <summary>
    /// Debug panel. It shows the options JSON with toggle buttons that save at once, and every user
    /// record as JSON. Its last button deletes all player prefs but leaves the loaded data in
    /// memory.
    /// </summary>
    override protected void OnDebugGUI()
    {
        int itemHeightSmall = 22;
        int itemHeight = 64;

        GUILayout.Box(string.Empty, GUILayout.Height(itemHeight));
        GUI.color = Color.white;

        GUILayout.BeginHorizontal();
		string sys = JsonMapper.ToJson(mSystemData);
        GUILayout.Box(sys, GUILayout.Height(itemHeight));
        {
            bool flag = GetOptionBGM();

            if (GUILayout.Button("BGM[" + flag + "]", GUILayout.Height(itemHeight)))
            {
                SetOptionBGM(!flag);
            }
        }

        {
            bool flag = GetOptionSE();

            if (GUILayout.Button("SE[" + flag + "]", GUILayout.Height(itemHeight)))
            {
                SetOptionSE(!flag);
            }
        }
        GUILayout.EndHorizontal();

        GUI.color = new Color(0.8f, 1f, 0.8f, 1f);
        foreach (BCR_LocalSaveUserData data in mUserDatas)
        {
            GUILayout.BeginHorizontal();
            string str = JsonMapper.ToJson(data);
            GUILayout.Box(str, GUILayout.Height(itemHeightSmall));
            GUILayout.EndHorizontal();
        }

        if (mpCurrentUserData != null)
        {
        }

        if (GUILayout.Button(" ************ Delete All SaveData *********** ", GUILayout.Height(itemHeight)))
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
