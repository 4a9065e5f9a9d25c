/*
 * Holds the current user's data as a singleton. Initialize builds the status, time, equipment,
 * vehicle-list and skill-card sub-objects, and on a debug boot it fills them from a virtual server
 * user. The Receive overloads route each network payload to the matching sub-object. Update
 * advances time and then status each frame. OnParamReload passes a parameter reload to status,
 * vehicles and skills, and OnDebugGUI draws a tabbed text dump of the status fields.
 */
using UnityEngine;

public class BCR_UserData : OBMEREX_SingletonMonoBehaviour<BCR_UserData>
{
	protected override void Initialize()
	{
		m_status = new BCR_UserData_Status( this );
		m_time = new BCR_UserData_Time();
		m_equip = new BCR_UserData_Equip();
		m_vehicles = new BCR_UserData_VehicleList( this );
		m_skills = new BCR_UserData_SkillCardList( this );

		//デバック起動であれば、デフォルトのユーザーデータを反映させる。
		if ( BCR_MainSystem.Instance.IsDebugBoot() ) {
			// Runs only after all five sub-objects exist, because CreateDummyData's Receive calls
			// dereference them.
			CreateDummyData();
		}
	}

	//IDの保持
	int					m_uid;
	/// <summary>
	/// Returns 0 until ReceiveUserId has been called.
	/// </summary>
	public int GetUserId() { return m_uid; }

	//所持している唯一のステータスデータ
	BCR_UserData_Status	m_status;
	public BCR_UserData_Status	Status()	{ return m_status; }

	//同期時間
	BCR_UserData_Time	m_time;
	public BCR_UserData_Time	Time()	{ return m_time; }

	//選択しているカード
	BCR_UserData_Equip	m_equip;
	public BCR_UserData_Equip	Equip()	{ return m_equip; }

	//持っている車両データ
	BCR_UserData_VehicleList	m_vehicles;
	public BCR_UserData_VehicleList	Vehicles()	{ return m_vehicles; }

	Vector2		m_debug_scrollview1;
	Vector2		m_debug_scrollview2;
	Vector2		m_debug_scrollview3;
	int			m_debug_page;

	//スキル持っているスキルデータ
	BCR_UserData_SkillCardList	m_skills;


	public void ReceiveUserId(int uid)
	{
		m_uid = uid;
	}

	/// <summary>
	/// Only the status part of the payload is forwarded here; a null payload is ignored.
	/// </summary>
	public void Receive(  BCR.Network.Task.UserData user )
	{
		if( user == null )	return;
		Receive( user.status );
	}

	/// <summary>
	/// A null payload is skipped, so the previously held data stays in place.
	/// </summary>
	public void Receive( BCR.Network.Task.UserStatus status ) { 
		if( status != null){		m_status.Receive(status); }
	}
	public void Receive( BCR.Network.Task.UserEquip equip ) {
		if( equip != null ) {		m_equip.Receive( equip );		}
	}
	/// <summary>
	/// The overload is chosen by the list's element type, vehicle or skill card.
	/// </summary>
	public void Receive( System.Collections.Generic.List < BCR.Network.Task.UserVehicle > vehicle ) {
		if( vehicle != null ) {	m_vehicles.Receive( vehicle );	}
	}
	public void Receive( System.Collections.Generic.List < BCR.Network.Task.UserSkillCard > skills ) {
		if( skills != null )	{ m_skills.Receive( skills );	}
	}

	/// <summary>
	/// The null checks allow this to run before Initialize has built the time and status objects.
	/// </summary>
	public void Update()
	{
		if (m_time   != null ) {	m_time.Update();	}
		if (m_status != null ) {	m_status.Update();	}
	}

	/// <summary>
	/// This has no null checks, so it must run after Initialize; equipment and time hold no
	/// parameters to reload.
	/// </summary>
	public void OnParamReload()
	{
		m_status.OnParamReload();
		m_vehicles.OnParamReload();
		m_skills.OnParamReload();
	}

	protected override void OnDebugGUI()
	{
		Rect rect = new Rect( 0, 0, Screen.width, Screen.height );
		GUI.color = new Color( 0.8f, 1.0f, 0.8f );
		GUI.Box( rect , string.Empty );

		string[] page_name = new string[] { "Status" , "Weapon" ,"Vehicle" ,"Skill" };
		// Toolbar returns the selected tab index, which is stored in a field so the chosen page
		// persists between GUI frames.
		m_debug_page = GUILayout.Toolbar( m_debug_page , page_name );

		//--- ステータス情報の参照
		if ( m_debug_page == 0 )
		{
			GUI.color = new Color( 1.0f , 1.0f , 0.5f );
			GUILayout.BeginHorizontal();

			// Each _AddStr returns "Name[value] : ", so entries run together on one line and "\n"
			// starts each group; for example, rank 5 gives "Rank[5] : ".
			string text  = string.Empty;
			text += _AddStr ( "Name"	, Status().GetName()			);
			text += _AddStr ( "Rank"	, Status().GetRank()			);
			text += _AddStr ( "Exp"		, Status().GetExp()				);
			text += _AddStr ( "NextExp"	, Status().GetNextExp()			);
			text += "\n";
			text += _AddStr ( "Ticket"		, Status().GetTpsTicket()	);
			text += _AddStr ( "TicketRest"	, Status().GetTpsTicketRestTime()	);
			text += _AddStr ( "TicketCmp"	, Status().GetTpsTicketCmpTime()		);
			text += _AddStr ( "TicketMax"	, Status().GetTpsTicketMax()		);

			text += "\n";
			text += _AddStr ( "Cash"	, Status().GetCash()			);
			text += _AddStr ( "Gold"	, Status().GetGold()			);
			text += _AddStr ( "FreeGold", Status().GetFreeGold()		);
			text += _AddStr ( "PurchaseGold", Status().GetPurchaseGold());

			text += "\n";
			text += _AddStr ( "DivId"		, Status().GetDivId()			);
			text += _AddStr ( "GvgState"	, Status().GetGvgState()		);
			text += _AddStr ( "TutorialState"	, Status().GetTutorialState()		);

			text += "\n";
			text += _AddStr ( "CardBoxExtend"	, Status().GetCardBoxExtend()		);
			text += _AddStr ( "CardBoxExtendMax", Status().GetCardBoxExtendMax()	);
			text += _AddStr ( "CardBoxExtendSize", Status().GetCardBoxExtendSize()	);
			text += _AddStr ( "CardBoxSize"		, Status().GetCardBoxSize()			);

			text += "\n";
			text += _AddStr ( "WeaponDeckCost"	, Status().GetWeaponDeckCost()			);
			text += _AddStr ( "SkillDeckCost"	, Status().GetSkillDeckCost()			);
			text += _AddStr ( "TpsLife"			, Status().GetTpsLife() );

			text += _AddStr ( "Time"			, Time().GetRealTime()	);

			GUILayout.Box( text );
			GUILayout.EndHorizontal();
		}

		//--- ウエポン情報の参照
		if ( m_debug_page == 1 )
		{
			GUI.color = new Color( 0.5f , 1.0f , 1.0f );
			// The scroll position is written back to the field so it survives into the next OnGUI
			// call.
			m_debug_scrollview1 = GUILayout.BeginScrollView( m_debug_scrollview1 );
			GUILayout.BeginHorizontal();

			string text  = string.Empty;

			GUILayout.Box( text );
			GUILayout.EndHorizontal();
			GUILayout.EndScrollView();
		}

		//--- 車両情報の参照
		if ( m_debug_page == 2 )
		{
			GUI.color = new Color( 0.5f , 1.0f , 1.0f );
			GUILayout.BeginHorizontal();

			string text  = string.Empty;

			GUILayout.Box( text );
			GUILayout.EndHorizontal();
		}
	}

	/// <summary>
	/// The int, bool and float overloads convert with ToString and then use the string overload.
	/// </summary>
	string _AddStr( string name , int value 		) { return _AddStr ( name ,value.ToString() ); }
	string _AddStr( string name , bool value		) { return _AddStr ( name ,value.ToString() ); }
	string _AddStr( string name , float value		) { return _AddStr ( name ,value.ToString() ); }
	string _AddStr( string name , string value	)
	{
		string text  = string.Empty;
		text += name + "["+ value + "] : ";
		return text;
	}

	public void CreateDummyData()
	{
		// The virtual server database creates a user record with this fixed id. Its fields then
		// pass through the same Receive paths that network data uses, so the rest of the game sees
		// ordinary user data.
		int dummy_user_id = 999;
		BCR_NetworkVirtualServerDatabase.VirtualUserDatabase new_user
			= BCR_NetworkVirtualServerDatabase.Instance.CreateNewUser( dummy_user_id );

		ReceiveUserId( new_user.uid );
		Receive( new_user.status );
		Receive( new_user.vehicles );
		Receive( new_user.skills );
		Receive( new_user.equip );
	}
}
