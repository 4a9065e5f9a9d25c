/*
 * One user's saved record, keyed by GCID, with lists of favourite weapon ids, favourite vehicle
 * ids and read info ids. JsonMapper stores its public fields.
 */
using System.Collections.Generic;

public class BCR_LocalSaveUserData
{
    public string mGCID = string.Empty;


public List<int> mFavoriteWeapons= new List<int>();
public List<int> mFavoriteVehicles= new List<int>();
public List<int> mReadInfo = new List<int>();
#region User

    public BCR_LocalSaveUserData()
    {
    }

    public string GetGCID()
    {
        return mGCID;
    }

    public void SetGCID(string gcid)
    {
        mGCID = gcid;
    }

#endregion User

public void SetFavoriteWeapon(int weapon_id,bool flag)
{
	// Adds only when the id is absent and flag is true, and removes only when it is present and
	// flag is false, so this method never puts a duplicate in the list.
	if(mFavoriteWeapons.Exists(
	delegate(int c)
	{
		return (c == weapon_id);
	}) == false)
	{
		if(flag)
		{
			mFavoriteWeapons.Add(weapon_id);
		}
}
	else {
		if(!flag)
		{
			mFavoriteWeapons.Remove(weapon_id);
	}
	}
}


public bool IsFavoriteWeapon(int weapon_id)
{
	return mFavoriteWeapons.Exists(
	delegate(int c)
	{
		return (c == weapon_id);
	});
}

public void SetFavoriteVehicle(int vhicle_id,bool flag)
{
	if(mFavoriteVehicles.Exists(
	delegate(int c)
	{
		return (c == vhicle_id);
	}) == false)
	{
		if(flag)
		{
			mFavoriteVehicles.Add(vhicle_id);
		}
	}
	else {
		if(!flag)
		{
			mFavoriteVehicles.Remove(vhicle_id);
		}
	}
}


public bool IsFavoriteVehicle(int vhicle_id)
{
	return mFavoriteVehicles.Exists(
	delegate(int c)
	{
		return (c == vhicle_id);
	});
}

public void SetReadInfo(int id)
{

	// Adds the id once; there is no way to mark it unread again.
	if(mReadInfo.Exists(
	delegate(int c)
	{
		return (c == id);
	}) == false)
	{
		mReadInfo.Add(id);
}
}


public bool IsReadInfo(int id)
{
	return mReadInfo.Exists(
	delegate(int c)
	{
		return (c == id);
	});
}
}
