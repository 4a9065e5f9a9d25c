using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("BCR/TPS/BCR_TPS_HandAnimation")]
public class BCR_TPS_HandAnimation : MonoBehaviour	{	
	public class Subset {
		public	BCR_TPS_HandAnimationParam.Property[]	animationList;	//	アニメーションのプロパティのリスト
		public	int										layer;				//	アニメーションのレイヤー
	}
	Subset				m_animSubsetList;				//	アニメーションのプロパティのリスト
	bool				m_enabled;						//	動くかどうか。
	
	Animation			m_animation;					//	アニメーションのコンポーネントの参照
	BCR_TPS_Hand		m_target;						//	主人の参照
	
	Dictionary<string, float>	m_animationSpeedTable;	//	アニメーションごとの再生スピード
	
	/// <summary>
	/// Setup the specified a_target and a_animationParam.
	/// </summary>
	/// <param name="a_target">A_target.</param>
	/// <param name="a_animationParam">A_animation parameter.</param>
	public void Setup( BCR_TPS_Hand a_target,BCR_TPS_HandAnimationParam a_animationParam ){
		
		m_target	= a_target;
		m_animation	= m_target.GetComponent<Animation>();

		// AnimationといとけずにDestroyされる時がある。対策
		if( m_animation == null ){
			m_animation	=	m_target.gameObject.AddComponent<Animation>();
		}
		// アニメーションに必要なアニメを初期読み込みさせていおく。
		BCR_TPS_HandAnimationParam.Subset	subset_a	= a_animationParam.GetSubset();
		
		Subset  subset		=	new Subset();
		subset.animationList=	subset_a.list;
		subset.layer		=	subset_a.layer;
		m_animSubsetList	=	subset;
	    
		AddAnimation( subset );
		
		m_animationSpeedTable = new Dictionary<string, float>();
		foreach( AnimationState state in m_animation ) {
			if ( !m_animationSpeedTable.ContainsKey( state.clip.name ) ) {
				m_animationSpeedTable.Add( state.clip.name, 1.0f );
			}
		}
		
		m_enabled			=	true;
	}
	
	/// <summary>
	/// Adds the animation.
	/// </summary>
	/// <param name="a_subset">A_subset.</param>
	void AddAnimation( Subset a_subset ){
		//アニメーションを追加。
		for( int i = 0; i < a_subset.animationList.Length; i++ ){
			// このアニメーションを持っていない場合はスルー.
			AnimationClip	clip	= a_subset.animationList[i].clip;
			if( clip == null ){
				continue;
			}
			
			// 前の状態を引き継ぐために読み直さないようにする
			if ( m_animation.GetClip( clip.name ) != null ) {
				continue;
			}
			
			m_animation.AddClip( clip, clip.name );
			AnimationState	state				=	m_animation[ clip.name ];
			state.layer							=	a_subset.layer;
			state.blendMode						=	AnimationBlendMode.Blend;
		}
	}
	
	/// <summary>
	/// Adds the animation.
	/// </summary>
	/// <param name="a_clip">A_clip.</param>
	public void AddAnimation( AnimationClip a_clip ){
		m_animation.AddClip( a_clip, a_clip.name );
	}

	/// <summary>
	/// Plaies the animation.
	/// </summary>
	/// <param name="a_animName">A_anim name.</param>
	public void PlayAnimation( string a_animName ) {
		if( m_animation == null ){
			return;
		}
		
		//ステートを切り替える。（もし存在していなければ初期ステートを適応する）。
		m_animation.Stop();
		m_animation.Play( a_animName );
	}
	
	/// <summary>
	/// Plaies the animation.
	/// </summary>
	/// <returns>アニメーションの再生時間</returns>
	/// <param name="a_animId">A_anim identifier.</param>
	public float PlayAnimation( BCR_TPS_HandAnimationType a_animId ) {
		return PlayAnimation( a_animId, 0.2f );
	}
	
	/// <summary>
	/// Plaies the animation.
	/// </summary>
	/// <returns>アニメーションの再生時間</returns>
	/// <param name="a_animId">A_anim identifier.</param>
	public float PlayAnimation( BCR_TPS_HandAnimationType a_animId, float a_fadeTime ) {
		if( m_enabled == false ){
			return	0.0f;
		}
		
		BCR_TPS_HandAnimationParam.Property	animProp	=	m_animSubsetList.animationList[(int)a_animId];
		if( animProp == null ){
			return	0.0f;
		}
		if( animProp.clip == null ){
			return	0.0f;
		}
		
		if ( a_fadeTime > 0.0f ){
			m_animation.CrossFade( animProp.clip.name, a_fadeTime );
		}else{
			m_animation.Play( animProp.clip.name );
		}
		
		AnimationState	animState	=	m_animation[ animProp.clip.name ];
		
		float speed = GetAnimationClipSpeed( animProp.clip.name ); 
		if ( animProp.playReverse == true ){
			animState.speed		= -speed;
			animState.time		= animState.clip.length - 0.01f; // 0.0fだと再生が終わってたりアニメーションを辿れない症状が出る
		} else {
			animState.speed		= speed;
		}
		
		if( speed > 0.0f ) {
			return animState.clip.length / speed;
		}
		
		return 0.0f;
	}
	
	/// <summary>
	/// Seeks the animation.
	/// </summary>
	/// <param name="a_animId">A_anim identifier.</param>
	/// <param name="a_seekNormalizedTime">A_seek normalized time.</param>
	public void SeekAnimation( BCR_TPS_HandAnimationType a_animId, float a_seekNormalizedTime ){
		if( m_enabled == false ){
			return;
		}
		
		BCR_TPS_HandAnimationParam.Property	animProp	=	m_animSubsetList.animationList[(int)a_animId];
		if( animProp == null ){
			return;
		}
		if( animProp.clip == null ){
			return;
		}
		
		AnimationState		animState	=	m_animation[ animProp.clip.name ];
		animState.normalizedTime	=	a_seekNormalizedTime;
	}
	
	/// <summary>
	/// Gets the animation state.
	/// </summary>
	/// <returns>The animation state.</returns>
	/// <param name="a_animSubset">A_anim subset.</param>
	/// <param name="a_animId">A_anim identifier.</param>
	public AnimationState GetAnimationState( Subset a_animSubset, BCR_TPS_SoldierAnimationType a_animId ) {
		BCR_TPS_HandAnimationParam.Property animProp = m_animSubsetList.animationList[ (int)a_animId ];
		if( animProp == null ){
			return null;
		}
		if( animProp.clip == null ){
			return null;
		}
		return m_animation[ animProp.clip.name ];
	}
	
	/// <summary>
	/// Stop this instance.
	/// </summary>
	public void Stop() {
		m_animation.Stop();
	}
	
	/// <summary>
	/// Creates the animation.
	/// </summary>
	/// <returns>次のアニメーションの再生時間</returns>
	/// <param name="a_fromAnimId">From anim identifier.</param>
	/// <param name="a_toAnimId">To anim identifier.</param>
	public float CrossFadeAnimation( BCR_TPS_HandAnimationType a_fromAnimId ,BCR_TPS_HandAnimationType a_toAnimId, float a_fadeTime ) {
		if( m_enabled == false ){
			return 0.0f;
		}
		
		if( m_animSubsetList.animationList[ (int)a_fromAnimId ] == null ){
			return 0.0f;
		}
		if( m_animSubsetList.animationList[ (int)a_toAnimId ] == null ){
			return 0.0f;
		}
		
		BCR_TPS_HandAnimationParam.Property	animPropFrom	=	m_animSubsetList.animationList[ (int)a_fromAnimId ];
		if( animPropFrom.clip == null ){
			return 0.0f;
		}
		
		BCR_TPS_HandAnimationParam.Property	animPropTo	=	m_animSubsetList.animationList[ (int)a_toAnimId ];
		if( animPropTo.clip == null ){
			return 0.0f;
		}
		
		float nt					= m_animation[ animPropFrom.clip.name ].normalizedTime; //fromの進んでいる時間を保持
		if ( a_fadeTime > 0.0f ){
			m_animation.CrossFade( animPropTo.clip.name, a_fadeTime );
		}else {
			m_animation.Play( animPropTo.clip.name );
		}
		
		m_animation[ animPropFrom.clip.name ].speed	= GetAnimationClipSpeed( animPropFrom.clip.name );;
		
		AnimationState		animState				= m_animation[ animPropTo.clip.name ];
		animState.speed								= GetAnimationClipSpeed( animPropTo.clip.name );
		animState.normalizedTime					=nt;	//fromの進んでいる割合を代入
		m_animation.Sample();

		//	アニメーションの終了まで猶予時間。
		return	animState.length - animState.time;
	}

	/// <summary>
	/// Gets the animation legnth.
	/// </summary>
	/// <returns>The animation legnth.</returns>
	/// <param name="a_animId">A_anim identifier.</param>
	public float GetAnimationLegnth( BCR_TPS_SoldierAnimationType a_animId ) {
		if( m_enabled == false ){
			return	0.0f;
		}
		
		BCR_TPS_HandAnimationParam.Property	animProp	= m_animSubsetList.animationList[ (int)a_animId ];
		if( animProp == null ){
			return	0.0f;
		}
		
		if( animProp.clip == null ){
			return	0.0f;
		}
		
		return m_animation[ animProp.clip.name ].clip.length;
	}
	
	/// <summary>
	/// Determines whether this instance is playing the specified a_animId.
	/// </summary>
	/// <returns><c>true</c> if this instance is playing the specified a_animId; otherwise, <c>false</c>.</returns>
	/// <param name="a_animId">A_anim identifier.</param>
	public bool IsPlaying( BCR_TPS_HandAnimationType a_animId ) {
		if( m_enabled == false ){
			return false;
		}
		
		BCR_TPS_HandAnimationParam.Property	animProp	= m_animSubsetList.animationList[ (int)a_animId ];
		if( animProp == null ){
			return false;
		}
		
		if( animProp.clip == null ){
			return false;
		}
		
		return m_animation.IsPlaying( animProp.clip.name );
	}
	
	/// <summary>
	/// Sets the animation speed.
	/// </summary>
	/// <param name="a_animId">A_anim identifier.</param>
	/// <param name="a_speed">A_speed.</param>
	public void SetAnimationSpeed( BCR_TPS_HandAnimationType a_animId, float a_speed ) {
		BCR_TPS_HandAnimationParam.Property	animProp	=	m_animSubsetList.animationList[ (int)a_animId ];
		if( animProp == null ){
			return;
		}
		
		if( animProp.clip == null ){
			return;
		}
		
		if ( !m_animationSpeedTable.ContainsKey( animProp.clip.name ) ) {
			return;
		}
		m_animationSpeedTable[ animProp.clip.name ] = a_speed;
	}
	
	/// <summary>
	/// Gets the animation clip speed.
	/// </summary>
	/// <returns>The animation clip speed.</returns>
	/// <param name="a_clipName">A_clip name.</param>
	float GetAnimationClipSpeed( string a_clipName ) {
		
		float result;
		if ( m_animationSpeedTable.TryGetValue( a_clipName, out result ) ) {
			return result;
		}
		
		return 1.0f;
	}
	
	/// <summary>
	/// Determines whether this instance is play animation the specified a_animId.
	/// </summary>
	/// <returns><c>true</c> if this instance is play animation the specified a_animId; otherwise, <c>false</c>.</returns>
	/// <param name="a_animId">A_anim identifier.</param>
	bool IsPlayAnimation( BCR_TPS_HandAnimationType a_animId ) {
		BCR_TPS_HandAnimationParam.Property	animProp	= m_animSubsetList.animationList[ (int)a_animId ];
		return m_animation.IsPlaying( animProp.clip.name );
	}

	/// <summary>
	/// Gets the animation legnth.
	/// </summary>
	/// <returns>The animation legnth.</returns>
	/// <param name="a_animId">A_anim identifier.</param>
	public float GetAnimationLegnth( BCR_TPS_HandAnimationType a_animId ) {
		if( m_enabled == false ){
			return	0.0f;
		}
		
		BCR_TPS_HandAnimationParam.Property	animProp	= m_animSubsetList.animationList[ (int)a_animId ];
		if( animProp == null ){
			return	0.0f;
		}
		
		if( animProp.clip == null ){
			return	0.0f;
		}
		
		return m_animation[ animProp.clip.name ].clip.length;
	}
	
	/// <summary>
	/// Gets the current time of the animation.
	/// </summary>
	/// <returns>The animation time.</returns>
	/// <param name="a_animId">A_anim identifier.</param>
	public float GetAnimationTimeLine( BCR_TPS_HandAnimationType a_animId ) {
		BCR_TPS_HandAnimationParam.Property	animProp	= m_animSubsetList.animationList[ (int)a_animId ];
		return	m_animation[ animProp.clip.name ].time;
	}
	
	private BCR_TPS_HandAnimationType		AnimationId;
	private	BCR_TPS_HandAnimationParam.Property		AnimationProp;
	private float resumeTime;
	
	// リザルト用に再生を止める
	/// <summary>
	/// Sets the animation stop.
	/// </summary>
	/// <param name="a_animId">A_anim identifier.</param>
	/// <param name="stopTime">Stop time.</param>
	public void SetAnimationStop( BCR_TPS_HandAnimationType a_animId ,float stopTime = 0.01f)
	{
		if( m_enabled == false ){
			return;
		}
		AnimationProp	=	m_animSubsetList.animationList[(int)a_animId];
		AnimationId		=	a_animId;
		if( AnimationProp == null ){
			return;
		}
		
		if( AnimationProp.clip == null ){
			return;
		}
		m_animation.animation.clip = AnimationProp.clip;		
		PlayAnimation(AnimationId);
		m_animation[ AnimationProp.clip.name ].time    = stopTime;
		resumeTime = m_animation[ AnimationProp.clip.name ].time;


		m_animation[ AnimationProp.clip.name ].speed   = 0;

	}


	/// <summary>
	/// Resums the play animation.
	/// </summary>
	public void ResumPlayAnimation()
	{
		m_animation[ AnimationProp.clip.name ].time    = resumeTime;
		m_animation[ AnimationProp.clip.name ].speed   = 1;
		PlayAnimation(AnimationId, 0.2f);
	}
}
