using UnityEngine;
using System.Collections;

[AddComponentMenu( "BCR/TPS/TPS_Hand" )]
public class BCR_TPS_Hand : MonoBehaviour {
	
	//	アニメーションのasset
	public	string	m_animationAssetId	=	null;
	
	//	スピードのステータス
	private	const	float	RunSpeedToRunAnimationSpeed	=	7.0f / 49.0f;
	
	// フレームを時間に変換する定数
	public const float Factor_FrameToTime = 1.0f / 60.0f;
	
	private enum State {
		Init,
		Setup,
		GunSetup,
		Ready
	};
	private enum Action {
		Init,		// 初期動作
		GunDown,	// 銃をおろす。
		GunSetUp,	// 銃を構える。
		Shoot,		// 打つ
		Max
	};
	
	private	State	m_state;
	private	Action	m_action;
	
	public enum InitializedAnimation {
		GunDown,	// 銃をおろす。
		GunSetUp,	// 銃を構える。
	}
	
	private	bool				m_isReady;
	
	//	アニメーションのリスト
	private	OBMEREX_AssetRequest	m_animationAssetRequest;
	private	BCR_TPS_HandAnimation	m_animation;
	
	//	銃の参照
	private	Vector3				m_aimPoint	=	Vector3.zero;
	private	BCR_TPS_Gun			m_gun;
	private	OBMEREX_AssetRequest	m_gunAssetRequestList;
	
	//	銃を持たせる位置
	public	Transform			m_gunHold;
	
	// ツイーンのコンポーネント
	private	BCR_TPS_Tween		m_tween;
	
	// ディレイフレーム数
	private	int		m_delayFrame_Paralyzer;
	private	int		m_delayFrame_Eliminator;
	private	int		m_delayFrame_Decomposer;
	
	private	float	m_delayTime;
	private	BCR_TPS_HandAnimationType	m_delayAnimType	=	BCR_TPS_HandAnimationType.Max;
	
	/// <summary>
	/// Awake this instance.  
	/// </summary>
	void Awake(){
		m_tween			=	gameObject.AddComponent<BCR_TPS_Tween>() as BCR_TPS_Tween;
		
		m_isReady		=	false;
		m_state			=	State.Init;
		m_action		=	Action.Init;
		m_hand			=	gameObject.GetComponent<BCR_TPS_Hand>();
	}

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {  
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update(){
		// 初期化処理
		switch( m_state ){
		case	State.Setup:		UpdateSetup();		break;
		case	State.GunSetup:		UpdateGunSetup();	break;
		}
		
		if( m_action == Action.Shoot ){
			if( m_delayTime > 0.0f ){
				m_delayTime -= Time.deltaTime;
				if( m_delayTime <= 0.0f ){
					
					switch( m_delayAnimType ){
					case	BCR_TPS_HandAnimationType.Shoot_1	:	m_animation.PlayAnimation( m_delayAnimType );	break;
					case	BCR_TPS_HandAnimationType.Shoot_2	:	m_animation.PlayAnimation( m_delayAnimType );	break;
					case	BCR_TPS_HandAnimationType.Shoot_3	:	m_animation.PlayAnimation( m_delayAnimType );	break;
					}
					m_delayAnimType	=	BCR_TPS_HandAnimationType.Max;
					m_delayTime		=	0.0f;
					
				}
			}
			
			if( IsPlayAnimation() ){
				m_action	=	Action.GunSetUp;
			}
		}
	}
	
	/// <summary>
	/// Updates the gun setup.
	/// </summary>
	void UpdateGunSetup(){
		// 準備が完了するまで待つ。
		if( !m_gun.IsReady() ){
			return;
		}

		m_gun.Initialize( BCR_TPS_PlayerHand.DominatorType.paralyzer );//最初に切り替える銃を入れておく（デフォルトはパラボ）。

		// 初期化が完了。
		m_isReady	= true;
		m_state		= State.Ready;
	}
	
	/// <summary>
	/// Updates the setup.
	/// </summary>
	void UpdateSetup(){
		// アニメーションのコンポーネントの読み込みが完了するのを待つ。
		if( !m_animationAssetRequest.IsDone() ){
			return;
		}
		// 銃の読み込みが完了するのを待つ。
		if( !m_gunAssetRequestList.IsDone() ){
			return;
		}

		// アニメーションコンポーネントをアタッチする。
		m_animation	= gameObject.AddComponent<BCR_TPS_HandAnimation>() as BCR_TPS_HandAnimation;
		
		// アニメーションコンポーネントをセットアップ。
		BCR_TPS_HandAnimationParam	param	=	( m_animationAssetRequest.GetAsset() as BCR_TPS_HandAnimationParam );
		// アニメーションコンポーネントをセットアップする。
		if( param != null ){
			m_animation.Setup( this ,param );
		}
		
		// AssetRequestはもう不要なため破棄する。
		m_animationAssetRequest.UnloadRequest();
		m_animationAssetRequest	=	null;

		// Gun をロードしたら、Holderに渡す。
		m_gun					= 	( GameObject.Instantiate( m_gunAssetRequestList.GetAsset() ) as GameObject ).GetComponent<BCR_TPS_Gun>();
		m_gun.Setup();
		m_gun.transform.SetParentKeepLocalTransform( m_gunHold );
		
		// GunAssetRequestListいらないので消す。
		m_gunAssetRequestList.UnloadRequest();
		m_gunAssetRequestList	=	null;
		
		// ステートを進める。
		m_state					= State.GunSetup;
	}


	/// <summary>
	/// Setup this instance.
	/// </summary>
	public void Setup(){
		if( m_state != State.Init ){
			return;
		}
		
		m_animationAssetRequest	= OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.LoadAsset( m_animationAssetId,typeof(BCR_TPS_HandAnimationParam) );
		
		string	asset_id		=	BCR_TPS_Database.GetGunAssetId();
		m_gunAssetRequestList	= OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.LoadAsset( asset_id,typeof(GameObject));
		
		m_state = State.Setup;
	}
	
	/// <summary>
	/// Adds the animation.
	/// </summary>
	/// <param name="a_clip">A_clip.</param>
	public void AddAnimation( AnimationClip a_clip ){
		if( a_clip == null ){
			return;
		}
		
		if ( !IsReady() ) {
			return;
		}
		
		m_animation.AddAnimation( a_clip );
	}
	
	/// <summary>
	/// Plaies the animation.
	/// </summary>
	/// <param name="a_animName">A_anim name.</param>
	public void PlayAnimation( string a_animName ) {
		m_animation.PlayAnimation( a_animName );
	}
	
	/// <summary>
	/// Determines whether this instance is ready.
	/// </summary>
	/// <returns><c>true</c> if this instance is ready; otherwise, <c>false</c>.</returns>
	public bool IsReady()
	{
		return m_isReady;
	}
	
	/// <summary>
	/// Initialize with the specified animation.
	/// </summary>
	/// <param name="a_initializedAnimation">A_initialized animation.</param>
	public void Initialize( InitializedAnimation a_initializedAnimation ) {
		if( a_initializedAnimation == BCR_TPS_Hand.InitializedAnimation.GunDown ) {
			HandDown();
		}else if( a_initializedAnimation == BCR_TPS_Hand.InitializedAnimation.GunSetUp ){
			HandUp();
		}
		
		//	初期化。
		Camera	cam		=	BCR_TPS_Camera.GetWorldCamera();
		m_aimPoint		=	cam.transform.position + cam.transform.forward;
	}
	
	/// <summary>
	/// Deactivate this instance.
	/// </summary>
	public void Deactivate() {
		gameObject.SetActive( false );
	}

	/// <summary>
	/// Raises the update event.
	/// </summary>
	/// <param name="a_dt">A_dt.</param>
	public void OnUpdate( float a_dt ) {
		// なにもしない
		return;
	}
	
	/// <summary>
	/// Raises the late update event.
	/// </summary>
	/// <param name="a_dt">A_dt.</param>
	public void OnLateUpdate( float a_dt ) {
		// なにもしない
		return;
	}

	/// <summary>
	/// Gets the tween.
	/// </summary>
	/// <returns>The tween.</returns>
	public BCR_TPS_Tween GetTween() {
		return m_tween;
	}
	
	/// <summary>
	/// Sets the speed.
	/// </summary>
	/// <param name="a_speed">A_speed.</param>
	public void SetSpeed( float a_speed ) {
		// アニメーションの再生先を変更する。
		m_animation.SetAnimationSpeed( BCR_TPS_HandAnimationType.GunDown, a_speed );
		m_animation.SetAnimationSpeed( BCR_TPS_HandAnimationType.GunSetUp, a_speed );
		m_animation.SetAnimationSpeed( BCR_TPS_HandAnimationType.Shoot_1, a_speed );
		m_animation.SetAnimationSpeed( BCR_TPS_HandAnimationType.Shoot_2, a_speed );
		m_animation.SetAnimationSpeed( BCR_TPS_HandAnimationType.Shoot_3, a_speed );
	}
	
	/// <summary>
	/// Sets the delay frame.
	/// </summary>
	/// <param name="paralyzer">Paralyzer.</param>
	/// <param name="eliminator">Eliminator.</param>
	/// <param name="decomposer">Decomposer.</param>
	public void SetDelayFrame( int paralyzer, int eliminator, int decomposer ) {
		m_delayFrame_Paralyzer = paralyzer;
		m_delayFrame_Eliminator = eliminator;
		m_delayFrame_Decomposer = decomposer;
	}

	/// <summary>
	/// Changes the weapon.
	/// </summary>
	/// <param name="a_change_gun">A_change_gun.</param>
	public void ChangeWeapon( BCR_TPS_PlayerHand.DominatorType a_change_gun ) {
		m_gun.ChangeWeapon( a_change_gun );
	}
	
	/// <summary>
	/// Determines whether this instance is change weapon.
	/// </summary>
	/// <returns><c>true</c> if this instance is change weapon; otherwise, <c>false</c>.</returns>
	public bool IsChangeWeapon() {
		return m_gun.IsChangeWeapon();
	}
	
	/// <summary>
	/// Gets the type of the gun.
	/// </summary>
	/// <returns>The gun type.</returns>
	public BCR_TPS_PlayerHand.DominatorType GetGunType() {
		return m_gun.GetGunType();
	}
	
	/// <summary>
	/// Shoot the specified a_target and a_aimPoint.
	/// </summary>
	/// <param name="a_target">A_target.</param>
	/// <param name="a_aimPoint">A_aim point.</param>
	public void Shoot( Transform a_target,Vector3 a_aimPoint ) {
		// 銃を下ろしている間、打てない。
		if( m_action != Action.GunSetUp ){
			return;
		}
		
		// 銃を撃つ。撃たなかったら何もしない。
		if( m_gun.ShootAt( a_target, a_aimPoint ) == null ) {
			return;
		}
		
		// このフレームでは撃たずにディレイをかける。
		switch( m_gun.GetGunType() ){
		case BCR_TPS_PlayerHand.DominatorType.paralyzer :
			if( m_delayFrame_Paralyzer > 0 ) {
				m_delayTime		=	(float)m_delayFrame_Paralyzer * Factor_FrameToTime;
				m_delayAnimType	=	BCR_TPS_HandAnimationType.Shoot_1;
			} else {
				m_animation.PlayAnimation( BCR_TPS_HandAnimationType.Shoot_1 );
			}
			BCR_TPS_Manager.Instance.ShootDominator(UIBattlePlayer.eDominator.PARALYZER);
			break;
		case BCR_TPS_PlayerHand.DominatorType.eliminator :
			if( m_delayFrame_Eliminator > 0 ) {
				m_delayTime		=	(float)m_delayFrame_Eliminator * Factor_FrameToTime;
				m_delayAnimType	=	BCR_TPS_HandAnimationType.Shoot_2;
			} else {
				m_animation.PlayAnimation( BCR_TPS_HandAnimationType.Shoot_2 );
			}
			BCR_TPS_Manager.Instance.ShootDominator(UIBattlePlayer.eDominator.ELIMINATOR);
			break;
		case BCR_TPS_PlayerHand.DominatorType.decomposer :
			if( m_delayFrame_Decomposer > 0 ) {
				m_delayTime		=	(float)m_delayFrame_Decomposer * Factor_FrameToTime;
				m_delayAnimType	=	BCR_TPS_HandAnimationType.Shoot_3;
			} else {
				m_animation.PlayAnimation( BCR_TPS_HandAnimationType.Shoot_3 );
			}
			BCR_TPS_Manager.Instance.ShootDominator(UIBattlePlayer.eDominator.DECOMPOSER);
			break;
		}

		m_action = Action.Shoot;
	}
	
	/// <summary>
	/// Hands the up.
	/// </summary>
	public void HandUp() {
		if ( m_action == Action.GunSetUp ) {
			return;
		}
		m_animation.PlayAnimation( BCR_TPS_HandAnimationType.GunSetUp );
		// ステートを更新。
		m_action = Action.GunSetUp;
	}
	
	/// <summary>
	/// Hands the down.
	/// </summary>
	public void HandDown() {
		if ( m_action == Action.GunDown ) {
			return;
		}
		m_animation.PlayAnimation( BCR_TPS_HandAnimationType.GunDown );
		// ステートを更新。
		m_action = Action.GunDown;
	}
	
	/// <summary>
	/// Determines whether this instance is play animation.
	/// </summary>
	/// <returns><c>true</c> if this instance is play animation; otherwise, <c>false</c>.</returns>
	public bool IsPlayAnimation() {
		switch( m_action ){
		case Action.GunDown		: return m_animation.IsPlaying( BCR_TPS_HandAnimationType.GunDown );
		case Action.GunSetUp	: return m_animation.IsPlaying( BCR_TPS_HandAnimationType.GunSetUp );
		case Action.Shoot		: return ( m_animation.IsPlaying( BCR_TPS_HandAnimationType.Shoot_1 ) || 
										   m_animation.IsPlaying( BCR_TPS_HandAnimationType.Shoot_2) ||
										   m_animation.IsPlaying( BCR_TPS_HandAnimationType.Shoot_3)  );
		}
		return false;
	}
	
	/// <summary>
	/// Sets the aim point.
	/// </summary>
	/// <param name="a_aimPoint">A_aim point.</param>
	public void SetAimPoint( Vector3 a_aimPoint ) {
		m_aimPoint = a_aimPoint;
	}
	
	/// <summary>
	/// Gets the aim point.
	/// </summary>
	/// <returns>The aim point.</returns>
	public Vector3 GetAimPoint() {
		return m_aimPoint;
	}
	
	/// <summary>
	/// Determines whether this instance is out of bullet.
	/// </summary>
	/// <returns><c>true</c> if this instance is out of bullet; otherwise, <c>false</c>.</returns>
	public bool IsOutOfBullet() {
		return m_gun.IsOutOfBullet();
	}
	
	/// <summary>
	/// Energizes the gun.
	/// </summary>
	public void EnergizeGun() {
		m_gun.SetBulletEnergy( 100.0f );
	}
	
	/// <summary>
	/// Determines whether this instance can shoot.
	/// </summary>
	/// <returns><c>true</c> if this instance can shoot; otherwise, <c>false</c>.</returns>
	public bool CanShoot() {
		return m_gun.CanShoot() && !m_gun.IsChangeWeapon();
	}
	
	// リザルト用に再生を止める
	    /// <summary>
	/// Stops the animation and resumes it after the specified time.
	/// </summary>
	/// <param name="a_animId">A_anim identifier.</param>
	/// <param name="startTime">Time until the animation resumes.</param>
	/// <param name="stopTime">Stop time.</param>
		public void SetAnimationPeriodTime( BCR_TPS_HandAnimationType a_animId,float startTime,float stopTime=0.01f)
		{
		m_animation.SetAnimationStop( a_animId, stopTime);
		StartCoroutine(AnimationPeriodTime(startTime));
		}
		
	// 再生再開するまでの時間
	private IEnumerator AnimationPeriodTime(float startTime)
	{
		yield return new WaitForSeconds(startTime); //該当秒数待機
		ResumPlayAnimation();
	}
	

	    /// <summary>
	/// Sets the animation stop.
	/// </summary>
	/// <param name="a_animId">A_anim identifier.</param>
	/// <param name="stopTime">Stop time.</param>
	public void SetAnimationStop( BCR_TPS_HandAnimationType a_animId ,float stopTime = 0.01f)
	{
		m_animation.SetAnimationStop( a_animId, stopTime);
	}

	    /// <summary>
	/// Resums the play animation.
	/// </summary>
	    public void ResumPlayAnimation()
	    {                
		m_animation.ResumPlayAnimation();

	    }
	    static	BCR_TPS_Hand m_hand;
	    public static	BCR_TPS_Hand GetHand(){
	    	return	m_hand;
	    }

}
