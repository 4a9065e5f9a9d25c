/*
 * Derives division membership from the status's division id; any id above zero counts as joined.
 */
using UnityEngine;

public class BCR_UserData_Division  {
	BCR_UserData		mp_user_data;

	public BCR_UserData_Division( BCR_UserData udata )
	{
		mp_user_data = udata;
	}

	public int	GetDivId()			{ return mp_user_data.Status().GetDivId(); }	//部隊ID
	public bool	IsJoinDivision()	{ return GetDivId() > 0; }						//部隊に加入しているか否か
}
