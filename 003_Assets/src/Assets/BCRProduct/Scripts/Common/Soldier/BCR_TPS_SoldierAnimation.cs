/*
 * Drives a soldier's legacy Animation component as two halves played separately: a lower-body
 * subset and an upper-body subset. Each subset is a list of clip slots indexed by animation type
 * and bound to its own animation layer. Setup copies five subsets from a
 * BCR_TPS_SoldierAnimationParam, registers their clips and samples aim poses to cache hand
 * positions; it must run before any other call, because the other methods read the fields it
 * fills. SetUpperSubset swaps which upper subset the upper-body calls use, according to the weapon
 * hold type. Per-clip speeds live in one table shared by the play, queue and cross-fade paths.
 */
using UnityEngine;
using System.Collections.Generic;

//------------------------------------------------------------------------------
/// <summary>
/// 奤壻贡ڡ
/// </summary>
//------------------------------------------------------------------------------
[AddComponentMenu("BCR/TPS/TPS_SoldierAnimation")]
public class BCR_TPS_SoldierAnimation : MonoBehaviour
{
	//==========================================================================
	/// <summary>
	/// ưڥե󥹤ƤӽФƥѤǤ֤
	/// </summary>
	//==========================================================================
	public class Subset
	{
		/// <summary>ưԳƾΥꥹ</summary>
		public	BCR_TPS_SoldierAnimationParam.Property[] animationList;
		/// <summary>ư꥿쥤䡼ֹ</summary>
		public	int						layer;
		/// <summary>ܶ¦</summary>
		public	Vector3[]				aimHandLocalPosition;
		/// <summary>action board¦</summary>
		public	Vector3[]				runAimHandLocalPosition;
	}

	/// <summary>
	/// Set true partway through Setup. While false, the play, seek, length and IsPlaying methods
	/// return early with 0, false or no effect.
	/// </summary>
	private	bool								m_enabled;
	/// <summary>
	/// Indexed by the integer value of BCR_TPS_SoldierAnimationSubsetType and filled once in Setup.
	/// </summary>
	private	Subset[]							m_animSubsetList;
	/// <summary>
	/// Points into m_animSubsetList: lower is fixed to the Lower entry, and upper defaults to
	/// UpperHG until SetUpperSubset changes it.
	/// </summary>
	private	Subset								m_lowerAnimSubset;
	private	Subset								m_upperAnimSubset;
	private	Animation							m_animation;
	private	BCR_TPS_Soldier						m_target;
	/// <summary>
	/// Maps a clip name to its playback speed. Only names present when Setup runs can be changed
	/// later; any other name reads as speed 1.
	/// </summary>
	private	Dictionary<string, float>			m_animationSpeedTable;

	//--------------------------------------------------------------------------
	//
	// Public methods
	//
	//--------------------------------------------------------------------------
	/// <summary>
	/// ڥࣳƸ֤
	/// </summary>
	//--------------------------------------------------------------------------
	public	void	Setup( BCR_TPS_Soldier a_target, BCR_TPS_SoldierAnimationParam a_animationParam )
	{
		// Animationݻ
		m_target	= a_target;
		// Takes the Animation on the target soldier and adds one when none exists, so m_animation
		// is non-null after Setup.
		m_animation	= m_target.GetComponent<Animation>();

		// Animation
		if ( m_animation == null )
		{
			m_animation	= m_target.gameObject.AddComponent<Animation>();
		}

		// subset
		m_animSubsetList	= new Subset[ 5 ];
		// Counts the enum from 0 through 4, so every subset type with a value in that range gets a
		// slot.
		for ( BCR_TPS_SoldierAnimationSubsetType lSubsetType = 0; (int)lSubsetType < 5; ++lSubsetType )
		{
			BCR_TPS_SoldierAnimationParam.Subset		lSourceSubset	= a_animationParam.GetSubset( lSubsetType );
			Subset	lSubset	= new Subset();
			// The array reference is shared with the param asset rather than copied, so later
			// changes to its entries show up here.
			lSubset.animationList	= lSourceSubset.list;
			lSubset.layer			= lSourceSubset.layer;
			m_animSubsetList[ (int)lSubsetType ]	= lSubset;

			// Registering here means that a clip name already added by an earlier subset keeps
			// that earlier subset's layer.
			AddAnimation( lSubset );
		}
		m_lowerAnimSubset	= m_animSubsetList[ (int)BCR_TPS_SoldierAnimationSubsetType.Lower ];
		m_upperAnimSubset	= m_animSubsetList[ (int)BCR_TPS_SoldierAnimationSubsetType.UpperHG ];

		// Must be set before the aim loop below: PlaySubAnimation returns early while m_enabled is
		// false, so no pose would be sampled.
		m_enabled	= true;

		// Built before the aim loop because PlaySubAnimation reads speeds from it. Each clip the
		// Animation holds starts at speed 1. ContainsKey stops two states that share a clip name
		// from adding a duplicate key.
		m_animationSpeedTable = new Dictionary<string, float>();
		foreach ( AnimationState state in m_animation )
		{
			if ( !m_animationSpeedTable.ContainsKey( state.clip.name ) )
			{
				m_animationSpeedTable.Add( state.clip.name, 1.0f );
			}
		}

		// 溳κɽ֤׻
		for ( BCR_TPS_SoldierAnimationSubsetType lSubsetType = 0; (int)lSubsetType < 5; ++lSubsetType )
		{
			// lower¦ϰ̤
			if ( lSubsetType == BCR_TPS_SoldierAnimationSubsetType.Lower )
			{
				// The Lower subset gets no hand positions, so its aimHandLocalPosition and
				// runAimHandLocalPosition stay null.
				continue;
			}

			// ̤ܶǤΥɽ֤׻
			m_animSubsetList[(int)lSubsetType].aimHandLocalPosition				= CalcAimHandLocalPosition( m_target.transform, m_target.m_weaponLocator, lSubsetType, BCR_TPS_SoldierAnimationType.Aim );
			// Each call plays and samples clips, so after the loop the Animation is left in the
			// last sampled run-aim pose.
			m_animSubsetList[(int)lSubsetType].runAimHandLocalPosition			= CalcAimHandLocalPosition( m_target.m_upperRoot, m_target.m_weaponLocator, lSubsetType, BCR_TPS_SoldierAnimationType.RunAim );
		}
	}

	//--------------------------------------------------------------------------
	private	void	AddAnimation( Subset a_subset )
	{
		// animation 
		for ( int lAnimId = 0; lAnimId < a_subset.animationList.Length; ++lAnimId )
		{
			// άʤñ̵
			if ( a_subset.animationList[lAnimId].clip == null )
			{
				// Slots with no clip are skipped here; the play methods later treat such a slot as
				// "stop this layer".
				continue;
			}

			// Animation Ͽꤹ빽¤Τι뤫ɤ򸡺
			if ( m_animation.GetClip( a_subset.animationList[lAnimId].clip.name ) != null )
			{
				// Clip names are unique within the Animation, so a clip listed by several subsets
				// is added once, with the settings of the first subset.
				continue;
			}

			// Animation Ͽ
			m_animation.AddClip( a_subset.animationList[lAnimId].clip, a_subset.animationList[lAnimId].clip.name );

			// passLayerؤĲä
			AnimationState	lState	= m_animation[ a_subset.animationList[lAnimId].clip.name ];
			// The layer separates the body halves, so Play on one layer does not stop the other.
			// Blend mode mixes states on the same layer by weight.
			lState.layer		= a_subset.layer;
			lState.blendMode	= AnimationBlendMode.Blend;
		}
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// AnimationClip򥢥˥᡼֤Ͽ
	/// </summary>
	//--------------------------------------------------------------------------
	public	void	AddAnimation( AnimationClip a_clip )
	{
		// Adds the clip under its own name without setting a layer or blend mode, unlike the
		// subset version above.
		m_animation.AddClip( a_clip, a_clip.name );
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 伫ưɸƥ⥨˥᡼󤹤
	/// </summary>
	//--------------------------------------------------------------------------
	public	void	PlayAnimation( string a_animName )
	{
		// ԲĻ
		if ( m_animation == null )
		{
			return;
		}

		// ʬactionƤ뤫
		m_animation.Stop();
		// Stop first clears every state on all layers, so only the named clip is running
		// afterwards.
		m_animation.Play( a_animName );
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ɽֻ
	/// </summary>
	//--------------------------------------------------------------------------
	private	Vector3[]	CalcAimHandLocalPosition( Transform a_baseNode, Transform a_handNode, BCR_TPS_SoldierAnimationSubsetType a_upperSubsetType, BCR_TPS_SoldierAnimationType a_animId )
	{
		// ɽΥإå֥Ҷ¦Ӷ¦֤Ф׻
		PlaySubAnimation( m_animSubsetList[ (int)a_upperSubsetType ], a_animId, true, 0.0f );
		PlaySubAnimation( m_animSubsetList[ (int)BCR_TPS_SoldierAnimationSubsetType.Lower ], a_animId, true, 0.0f );
		m_animation.Sample();
		// Element 0 is the hand position; element 1 is the point one unit behind the hand along
		// its forward axis; both are in a_baseNode's local space. For example, a hand at (0,1,0)
		// facing +Z, with an identity base, gives (0,1,0) and (0,1,-1).
		Vector3[]	lLocations	= new Vector3[ 2 ];
		lLocations[0]	= a_baseNode.worldToLocalMatrix.MultiplyPoint( a_handNode.position );
		lLocations[1]	= a_baseNode.worldToLocalMatrix.MultiplyPoint( a_handNode.position - a_handNode.forward );

		return lLocations;
	}
	//--------------------------------------------------------------------------
	public	void	CalcAimHandPositionAndDirection( out Vector3 a_position, out Vector3 a_direction )
	{
		// Both stored points are mapped back through the soldier's current matrix and subtracted,
		// so the direction follows the soldier's present rotation. With the example points this
		// gives (0,0,-1), opposite to the hand's forward axis when it was sampled. It reads the
		// currently selected upper subset.
		Matrix4x4	lWorldMatrix	= m_target.transform.localToWorldMatrix;
		a_position	= lWorldMatrix.MultiplyPoint( m_upperAnimSubset.aimHandLocalPosition[0] );
		a_direction	= lWorldMatrix.MultiplyPoint( m_upperAnimSubset.aimHandLocalPosition[1] ) - a_position;
	}
	//--------------------------------------------------------------------------
	public	void	CalcRunAimHandPositionAndDirection( out Vector3 a_position, out Vector3 a_direction )
	{
		// Same as the aim version, but relative to m_upperRoot, the base the run-aim points were
		// captured against.
		Matrix4x4	lWorldMatrix	= m_target.m_upperRoot.transform.localToWorldMatrix;
		a_position	= lWorldMatrix.MultiplyPoint( m_upperAnimSubset.runAimHandLocalPosition[0] );
		a_direction	= lWorldMatrix.MultiplyPoint( m_upperAnimSubset.runAimHandLocalPosition[1] ) - a_position;
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ꥹĤưʬؤάưʳؤѹ
	/// </summary>
	//--------------------------------------------------------------------------
	public	void	SetAnimationSpeed( BCR_TPS_SoldierAnimationSubsetType a_subsetId, BCR_TPS_SoldierAnimationType a_animId, float a_speed )
	{
		// Ͽ줿Ƥʤ
		Subset	lSubset	= m_animSubsetList[ (int)a_subsetId ];
		if ( lSubset == null )
		{
			return;
		}

		// Ͽ줿Ƥʤ
		var		lProp	= lSubset.animationList[ (int)a_animId ];
		// The speed is stored by clip name, so every slot and subset sharing that clip gets it. It
		// takes effect on the next play or cross-fade, not on a state that is already running.
		if ( lProp == null )
		{
			return;
		}

		// άʤ
		if ( lProp.clip == null )
		{
			return;
		}

		// ԲĻ
		if ( !m_animationSpeedTable.ContainsKey( lProp.clip.name ) )
		{
			// Names not registered at Setup are ignored, so the table never grows after Setup.
			return;
		}

		// ꤫ꤹ
		m_animationSpeedTable[ lProp.clip.name ] = a_speed;
	}

	//--------------------------------------------------------------------------
	private	float	GetAnimationClipSpeed( string a_clipName )
	{
		float	lSpeed;
		// A name missing from the table plays at normal speed 1.
		if ( m_animationSpeedTable.TryGetValue( a_clipName, out lSpeed ) )
		{
			return lSpeed;
		}

		// Ͽ줿Ƥʤåϸ
		return 1.0f;
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ʤ֤äưߤؤѹ
	/// </summary>
	//--------------------------------------------------------------------------
	public	void	SetUpperSubset( BCR_TPS_WeaponHoldType a_holdType )
	{
		// ԲĲФĤʤ
		if ( !m_enabled )
		{
			return;
		}

		// ưμǤǤ
		BCR_TPS_SoldierAnimationSubsetType	lUpperType	= BCR_TPS_SoldierAnimationSubsetType.UpperHG;
		// HandGun, DroneGun and any hold type not listed all use UpperHG. Only the reference
		// changes; upper clips already running continue until the next upper-body call.
		switch ( a_holdType )
		{
		// ץå/MGϡHGαȤ
		case BCR_TPS_WeaponHoldType.HandGun :
			lUpperType	= BCR_TPS_SoldierAnimationSubsetType.UpperHG;
			break;
		// ʥåϥʥåαȤ
		case BCR_TPS_WeaponHoldType.Knukle :
			lUpperType	= BCR_TPS_SoldierAnimationSubsetType.UpperKK;
			break;
		// ʥեϥʥåαȤ
		case BCR_TPS_WeaponHoldType.Knife :
			lUpperType	= BCR_TPS_SoldierAnimationSubsetType.UpperKN;
			break;
		// ʥݡϥݡʤαȤ
		case BCR_TPS_WeaponHoldType.Pole :
			lUpperType	= BCR_TPS_SoldierAnimationSubsetType.UpperPL;
			break;
		// DroneƤ
		case BCR_TPS_WeaponHoldType.DroneGun :
			lUpperType	= BCR_TPS_SoldierAnimationSubsetType.UpperHG;
			break;
		}

		// ưؤѹ
		m_upperAnimSubset	= m_animSubsetList[ (int)lUpperType ];
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ˥᡼
	/// </summary>
	//--------------------------------------------------------------------------
	public	float	PlayAnimation( BCR_TPS_SoldierAnimationType a_animId )
	{
		return PlayAnimation( a_animId, false, false, 0.0f );
	}
	//--------------------------------------------------------------------------
	public	float	PlayAnimation( BCR_TPS_SoldierAnimationType a_animId, float a_fadeTime )
	{
		return PlayAnimation( a_animId, false, false, a_fadeTime );
	}
	//--------------------------------------------------------------------------
	public	float	PlayAnimation( BCR_TPS_SoldierAnimationType a_animId, bool a_isResetUpper, bool a_isResetLower )
	{
		return PlayAnimation( a_animId, a_isResetUpper, a_isResetLower, 0.0f );
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// ˥᡼
	/// </summary>
	//--------------------------------------------------------------------------
	public	float	PlayAnimation( BCR_TPS_SoldierAnimationType a_animId, bool a_isResetUpper, bool a_isResetLower, float a_fadeTime )
	{
		// ư䡼Ȳư䡼
		float	lLowerLength = PlayLowerAnimation( a_animId, a_isResetLower, a_fadeTime );
		float	lUpperLength = PlayUpperAnimation( a_animId, a_isResetUpper, a_fadeTime );
		// Returns the longer of the two halves' play times, or 0 when neither half has a clip.
		return Mathf.Max( lLowerLength, lUpperLength );
	}
	//--------------------------------------------------------------------------
	public	float	PlayLowerAnimation( BCR_TPS_SoldierAnimationType a_animId, bool a_isReset )
	{
		return PlayLowerAnimation( a_animId, a_isReset, 0.0f );
	}
	//--------------------------------------------------------------------------
	public	float	PlayLowerAnimation( BCR_TPS_SoldierAnimationType a_animId, bool a_isReset, float a_fadeTime )
	{
		return PlaySubAnimation( m_lowerAnimSubset, a_animId, a_isReset, a_fadeTime );
	}
	//--------------------------------------------------------------------------
	public	float	PlayUpperAnimation( BCR_TPS_SoldierAnimationType a_animId, bool a_isReset )
	{
		return PlaySubAnimation( m_upperAnimSubset, a_animId, a_isReset, 0.0f );
	}
	//--------------------------------------------------------------------------
	public	float	PlayUpperAnimation( BCR_TPS_SoldierAnimationType a_animId, bool a_isReset, float a_fadeTime )
	{
		return PlaySubAnimation( m_upperAnimSubset, a_animId, a_isReset, a_fadeTime );
	}
	//--------------------------------------------------------------------------
	public	float	PlaySubAnimation( Subset a_animSubset, BCR_TPS_SoldierAnimationType a_animId, bool a_isReset, float a_fadeTime )
	{
		// ԲĲФĤʤ
		if ( !m_enabled )
		{
			return 0.0f;
		}

		// ưƤʤ¤Ǥ
		var		lProp	= a_animSubset.animationList[ (int)a_animId ];
		if ( lProp == null )
		{
			return	0.0f;
		}

		// άʤ¾β֤äƥ⥨˥᡼֤ߤ롣
		if ( lProp.clip == null )
		{
			// A slot with no clip stops every enabled state on this subset's layer, leaving that
			// body half without a running clip rather than holding the old one.
			StopSameLayerAnimation( a_animSubset.layer );
			return 0.0f;
		}

		// ˥᡼󥯥Ԥ
		if ( a_fadeTime > 0.0f )
		{
			// Fades in over a_fadeTime seconds; a fade of zero or less plays the clip at once
			// instead.
			m_animation.CrossFade( lProp.clip.name, a_fadeTime );
		}
		else
		{
			m_animation.Play( lProp.clip.name );
		}

		// åʤ顢
		if ( a_isReset )
		{
			// Rewinding after Play restarts a clip that was already running instead of letting it
			// continue from its current time.
			m_animation.Rewind( lProp.clip.name );
		}

		//궯
		AnimationState	lState	= m_animation[ lProp.clip.name ];

		float	lSpeed	= GetAnimationClipSpeed( lProp.clip.name );
		if ( lProp.playReverse )
		{
			// Reverse playback runs at negative speed and starts 0.01 s short of the clip's end.
			// Setting the time here overrides any rewind done above.
			lState.speed	= -lSpeed;
			lState.time		= lState.clip.length - 0.01f;
		}
		else
		{
			lState.speed	= lSpeed;
		}
		// Returns seconds of real playback time: a 2 s clip at speed 0.5 gives 4. A speed of zero
		// or less gives 0.
		return ( lSpeed > 0.0f ) ? ( lState.clip.length / lSpeed ) : 0.0f;
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 塼ˤ륢˥᡼󤹤
	/// </summary>
	//--------------------------------------------------------------------------
	public	float	PlayAnimationQueued( BCR_TPS_SoldierAnimationType a_animId )
	{
		return PlayAnimationQueued( a_animId, 0.0f );
	}
	//--------------------------------------------------------------------------
	public	float	PlayAnimationQueued( BCR_TPS_SoldierAnimationType a_animId, float a_fadeTime )
	{
		// ư䡼Ȳư䡼
		float	lLowerLength = PlayLowerAnimationQueued( a_animId, a_fadeTime );
		float	lUpperLength = PlayUpperAnimationQueued( a_animId, a_fadeTime );
		// Returns the longer of the two halves' queued clip lengths, or 0 when neither half queues
		// a clip.
		return Mathf.Max( lLowerLength, lUpperLength );
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// ưˤ塼ˤ륢˥᡼󤹤
	/// </summary>
	//--------------------------------------------------------------------------
	public	float	PlayLowerAnimationQueued( BCR_TPS_SoldierAnimationType a_animId )
	{
		return PlaySubAnimationQueued( m_lowerAnimSubset, a_animId, 0.0f );
	}
	//--------------------------------------------------------------------------
	public	float	PlayLowerAnimationQueued( BCR_TPS_SoldierAnimationType a_animId, float a_fadeTime )
	{
		return PlaySubAnimationQueued( m_lowerAnimSubset, a_animId, a_fadeTime );
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// 塼ˤ륢˥᡼󤹤
	/// </summary>
	//--------------------------------------------------------------------------
	public	float	PlayUpperAnimationQueued( BCR_TPS_SoldierAnimationType a_animId )
	{
		return PlaySubAnimationQueued( m_upperAnimSubset, a_animId, 0.0f );
	}
	//--------------------------------------------------------------------------
	public	float	PlayUpperAnimationQueued( BCR_TPS_SoldierAnimationType a_animId, float a_fadeTime )
	{
		return PlaySubAnimationQueued( m_upperAnimSubset, a_animId, a_fadeTime );
	}
	//--------------------------------------------------------------------------
	public	float	PlaySubAnimationQueued( Subset a_animSubset, BCR_TPS_SoldierAnimationType a_animId, float a_fadeTime )
	{
		// ԲĲФĤʤ
		if ( !m_enabled )
		{
			return 0.0f;
		}

		// ưƤʤ¤Ǥ
		var		lProp	= a_animSubset.animationList[ (int)a_animId ];
		if ( lProp == null )
		{
			return	0.0f;
		}

		// άʤ¾β֤äƥ⥨˥᡼֤ߤ롣
		if ( lProp.clip == null )
		{
			StopSameLayerAnimation( a_animSubset.layer );
			return 0.0f;
		}

		// ˽Ƥ顢ɲäƻ
		if ( m_animation.IsPlaying( lProp.clip.name ) )
		{
			// A clip that is already playing is not queued again, and the method reports 0.
			return 0.0f;
		}

		var	lState	= default(AnimationState);
		if ( a_fadeTime > 0.0f )
		{
			// Only the sign of a_fadeTime matters here. Its value is not passed to
			// CrossFadeQueued, which uses the component's default fade length.
			lState	= m_animation.CrossFadeQueued( lProp.clip.name );
		}
		else
		{
			lState	= m_animation.PlayQueued( lProp.clip.name );
		}

		// 궯
		float	lSpeed	= GetAnimationClipSpeed( lProp.clip.name );

		if ( a_animSubset.animationList[ (int)a_animId ].playReverse )
		{
			// Speed and start time are set on the state returned by the queue call, which is the
			// instance that will play.
			lState.speed	= -lSpeed;
			lState.time		= lState.clip.length - 0.01f;
		}
		else
		{
			lState.speed	= lSpeed;
		}

		// Same formula as PlaySubAnimation: the clip's own duration at this speed, not the time
		// until the queued clip starts.
		return ( lSpeed > 0.0f ) ? ( lState.clip.length / lSpeed ) : 0.0f;;
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ˥᡼󤵤Ѵ
	/// </summary>
	//--------------------------------------------------------------------------
	public	void	SeekAnimation( BCR_TPS_SoldierAnimationType a_animId, float a_seekNormalizedTime )
	{
		// Applies the same normalized time to both halves; for example, 0.5 moves the lower and
		// upper clips to their midpoints. A half with no clip in that slot is left unchanged.
		SeekSubAnimation( m_lowerAnimSubset, a_animId, a_seekNormalizedTime );
		SeekSubAnimation( m_upperAnimSubset, a_animId, a_seekNormalizedTime );
	}
	//--------------------------------------------------------------------------
	private	void	SeekSubAnimation( Subset a_animSubset, BCR_TPS_SoldierAnimationType a_animId, float a_seekNormaliedTime )
	{
		// ԲĲФĤʤ
		if ( !m_enabled )
		{
			return;
		}

		// ưƤʤ¤Ǥ
		var		lProp	= a_animSubset.animationList[ (int)a_animId ];
		if ( lProp == null )
		{
			return;
		}

		// άʤ¾β֤äƥ⥨˥᡼֤ߤ롣
		if ( lProp.clip == null )
		{
			return;
		}

		AnimationState	lState	= m_animation[ lProp.clip.name ];
		// Seeking only moves the time; it does not start a clip that is stopped.
		lState.normalizedTime	= a_seekNormaliedTime;
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ʬ⥨˥᡼󤹤
	/// </summary>
	//--------------------------------------------------------------------------
	public	AnimationState	GetLowerAnimationState( BCR_TPS_SoldierAnimationType a_animId )
	{
		return GetAnimationState( m_lowerAnimSubset, a_animId );
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// ʬ˥᡼󤹤
	/// </summary>
	//--------------------------------------------------------------------------
	public	AnimationState	GetUpperAnimationState( BCR_TPS_SoldierAnimationType a_animId )
	{
		return GetAnimationState( m_upperAnimSubset, a_animId );
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// 饰Animationstate
	/// </summary>
	//--------------------------------------------------------------------------
	public	AnimationState	GetAnimationState( Subset a_animSubset, BCR_TPS_SoldierAnimationType a_animId )
	{
		// ưƤʤ¤Ǥ
		var		lProp	= a_animSubset.animationList[ (int)a_animId ];
		// Unlike most methods here, this does not check m_enabled. It returns null for an empty
		// slot or a slot with no clip.
		if ( lProp == null )
		{
			return	null;
		}

		// άʤ¾β֤äƥ⥨˥᡼֤ߤ롣
		if ( lProp.clip == null )
		{
			return null;
		}

		return m_animation[ lProp.clip.name ];
	}

	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	public	void	Stop()
	{
		// animationƤ뤿Ȼߤ
		m_animation.Stop();
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// (ư or)塼Τ߰㤦¦Υ֤äơ¦򥨥˥᡼󤹤 
	/// </summary>
	//--------------------------------------------------------------------------
	private	void	StopSameLayerAnimation( int a_layer )
	{
		// Only enabled states on the given layer are stopped, so the other body half keeps
		// running.
		foreach ( AnimationState lState in m_animation )
		{
			// ꥢѹ롣
			if ( lState.layer != a_layer )
			{
				continue;
			}

			// ߤ
			if ( !lState.enabled )
			{
				continue;
			}

			m_animation.Stop( lState.clip.name );
		}
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 2ĤΥ˥᡼5¾Ѵ
	/// </summary>
	//--------------------------------------------------------------------------
	public	float	CrossFadeAnimation( BCR_TPS_SoldierAnimationType a_fromAnimId, BCR_TPS_SoldierAnimationType a_toAnimId, float a_fadeTime )
	{
		// ʬȾʬ
		float	lLowerLength = CrossFadeSubAnimation( m_lowerAnimSubset, a_fromAnimId, a_toAnimId, a_fadeTime );
		float	lUpperLength = CrossFadeSubAnimation( m_upperAnimSubset, a_fromAnimId, a_toAnimId, a_fadeTime );
		return Mathf.Max( lLowerLength, lUpperLength );
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// ưΤ2ĤΥ˥᡼5¾Ѵ
	/// </summary>
	//--------------------------------------------------------------------------
	public	float	CrossFadeLowerAnimation( BCR_TPS_SoldierAnimationType a_fromAnimId, BCR_TPS_SoldierAnimationType a_toAnimId, float a_fadeTime )
	{
		return CrossFadeSubAnimation( m_lowerAnimSubset, a_fromAnimId, a_toAnimId, a_fadeTime );
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// 塼Τ2ĤΥ˥᡼5¾Ѵ
	/// </summary>
	//--------------------------------------------------------------------------
	public	float	CrossFadeUpperAnimation( BCR_TPS_SoldierAnimationType a_fromAnimId, BCR_TPS_SoldierAnimationType a_toAnimId, float a_fadeTime )
	{
		return CrossFadeSubAnimation( m_upperAnimSubset, a_fromAnimId, a_toAnimId, a_fadeTime );
	}
	//--------------------------------------------------------------------------
	public	float	CrossFadeSubAnimation( Subset a_animSubset, BCR_TPS_SoldierAnimationType a_fromAnimId, BCR_TPS_SoldierAnimationType a_toAnimId, float a_fadeTime )
	{
		// ԲĲФĤʤ
		if ( !m_enabled )
		{
			return 0.0f;
		}

		// ưƤʤ¤Ǥ
		if ( a_animSubset.animationList[ (int)a_fromAnimId ] == null )
		{
			// Both slots must exist and hold clips; any gap returns 0 and changes nothing.
			return 0.0f;
		}
		if ( a_animSubset.animationList[ (int)a_toAnimId ] == null )
		{
			return 0.0f;
		}

		// άʤ¾β֤äƥ⥨˥᡼֤ߤ롣
		var		lFromProp	= a_animSubset.animationList[ (int)a_fromAnimId ];
		if ( lFromProp.clip == null )
		{
			return	0.0f;
		}
		var		lToProp		= a_animSubset.animationList[ (int)a_toAnimId ];
		if ( lToProp.clip == null )
		{
			return 0.0f;
		}

		// ΥˡեɥˤĤƤ鵻
		// ƱΥǤΥեɲƤΤϥեɲư路Ƥ뤿
		float	lNormailzedTime	= m_animation[ lFromProp.clip.name ].normalizedTime;

		// ˥᡼ξ
		if ( a_fadeTime > 0.0f )
		{
			m_animation.CrossFade( lToProp.clip.name, a_fadeTime );
		}
		else
		{
			m_animation.Play( lToProp.clip.name );
		}

		// 궯
		m_animation[ lFromProp.clip.name ].speed	= GetAnimationClipSpeed( lFromProp.clip.name );
		AnimationState	lToState	=  m_animation[ lToProp.clip.name ];
		lToState.speed				= GetAnimationClipSpeed( lToProp.clip.name );

		// եɲ˾򤭷Ƥ
		lToState.normalizedTime	= lNormailzedTime;
		// Sample applies the pose at once. The return value is the remaining clip time, not scaled
		// by speed: a 2 s clip at phase 0.25 sits at 0.5 s and returns 1.5.
		m_animation.Sample();

		// ˥᡼λޤǤλ֤֤
		return ( lToState.length - lToState.time );
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ưڤݤ˥᡼Ĺ뤫 
	/// </summary>
	//--------------------------------------------------------------------------
	public	float	GetAnimationLegnth( BCR_TPS_SoldierAnimationType a_animId )
	{
		// Returns the longer of the upper and lower clip lengths for this type.
		return Mathf.Max( GetUpperAnimationLegnth( a_animId ), GetLowerAnimationLegnth( a_animId ) );
	}
	//--------------------------------------------------------------------------
	public	float	GetUpperAnimationLegnth( BCR_TPS_SoldierAnimationType a_animId )
	{
		return GetSubAnimationLegnth( m_upperAnimSubset, a_animId );
	}
	//--------------------------------------------------------------------------
	public	float	GetLowerAnimationLegnth( BCR_TPS_SoldierAnimationType a_animId )
	{
		return GetSubAnimationLegnth( m_lowerAnimSubset, a_animId );
	}
	//--------------------------------------------------------------------------
	public	float	GetSubAnimationLegnth( Subset a_animSubset, BCR_TPS_SoldierAnimationType a_animId )
	{
		// ԲĲФĤʤ
		if ( !m_enabled )
		{
			return 0.0f;
		}

		// ưƤʤ¤Ǥ
		var	lProp		= a_animSubset.animationList[ (int)a_animId ];
		if ( lProp == null )
		{
			return	0.0f;
		}

		// άʤ¾β֤äƥ⥨˥᡼֤ߤ롣
		if ( lProp.clip == null )
		{
			return	0.0f;
		}

		// Raw clip length, ignoring the speed table and reverse flag, unlike the values returned
		// by the play methods.
		return m_animation[ lProp.clip.name ].clip.length;
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ưƤλƤޤ
	/// </summary>
	//--------------------------------------------------------------------------
	public	bool	IsPlaying( BCR_TPS_SoldierAnimationType a_animId )
	{
		// ưͳ˰ʤܵƬڤͭ
		if ( IsPlayingLower( a_animId ) )
		{
			// True when either half is playing this type's clip; the lower half is checked first.
			return true;
		}
		if ( IsPlayingUpper( a_animId ) )
		{
			return true;
		}
		return false;
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// ưʤ蹶γƤΤ
	/// </summary>
	//--------------------------------------------------------------------------
	public	bool	IsPlayingLower( BCR_TPS_SoldierAnimationType a_animId )
	{
		return IsPlaying( m_lowerAnimSubset, a_animId );
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// ʬγƤΤ
	/// </summary>
	//--------------------------------------------------------------------------
	public	bool	IsPlayingUpper( BCR_TPS_SoldierAnimationType a_animId )
	{
		return IsPlaying( m_upperAnimSubset, a_animId );
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// ܻ꤬γƤΤ
	/// </summary>
	//--------------------------------------------------------------------------
	public	bool	IsPlaying( Subset a_subset, BCR_TPS_SoldierAnimationType a_animId )
	{
		// ԲĲФĤʤ
		if ( !m_enabled )
		{
			return false;
		}

		// ưƤʤ¤Ǥ
		var		lProp		= a_subset.animationList[ (int)a_animId ];
		if ( lProp == null )
		{
			return	false;
		}

		// άʤ¾β֤äƥ⥨˥᡼֤ߤ롣
		if ( lProp.clip == null )
		{
			return	false;
		}

		// Checks by clip name, so a clip shared with another type or subset also reports true.
		return m_animation.IsPlaying( lProp.clip.name );
	}
	//--------------------------------------------------------------------------
}
