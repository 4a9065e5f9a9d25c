/*
 * Stores the vehicles received from the server and a list of each vehicle's parameters, looked up
 * by id from BCR_ParamManager in the same order. Each reload rebuilds the parameter list from
 * scratch; while the param manager is uninitialized, the list stays as it was.
 */
using UnityEngine;

//持っている車両を管理
public class BCR_UserData_VehicleList : BCR_UserData_DataLimitCommon
{
	System.Collections.Generic.List<BCR.Network.Task.UserVehicle>	m_data = new System.Collections.Generic.List<BCR.Network.Task.UserVehicle>();		//受け取りデータ
	System.Collections.Generic.List<BCR_List_Vehicle>				m_params = new System.Collections.Generic.List<BCR_List_Vehicle>();		//車両ごとのパラメータ

	public BCR_UserData_VehicleList( BCR_UserData udata ) : base( udata )
	{
	}

	//受信する
	public void Receive( System.Collections.Generic.List<BCR.Network.Task.UserVehicle> data )
	{
		m_data = data;
		Receive();
		OnParamReload();
	}

	//プログラムパラメータの更新
	public void OnParamReload()
	{
		if ( BCR_ParamManager.Instance.IsInitialized == false ) return;
		m_params = new System.Collections.Generic.List<BCR_List_Vehicle>();
		foreach ( BCR.Network.Task.UserVehicle vehicle in m_data ) {
			m_params.Add( BCR_ParamManager.Instance.GetVehicle( vehicle.id ) );
		}
	}
}
