/*
 * Plays damage and avoid camera animations on this object's Animation component. Start registers
 * every serialized clip under its own name. PlayAnim then plays whichever name GetAnimName picks,
 * and ignores the request while any animation is still playing.
 */
using UnityEngine;

[RequireComponent (typeof (Animation))]
public class PSY_FPS_PlayerCameraAnimCtrl : MonoBehaviour {
	
	//! 必要なアニメーションリスト
	[SerializeField]
	AnimationClip[] AnimListDamage;	//!< ダメージ
	[SerializeField]
	AnimationClip[] AnimListAvoid;	//!< 回避
	
	private Animation anim;
	
	public enum AnimType
	{
		Damage,
		Avoid,
	};
	
	public enum AVOID_ANIM
	{
		NONE,
		LEFT,
		RIGHT,
		RANDOM,
	}
	
	// Use this for initialization
	void Start () {
		
		//!< アニメーターコンポーネントを取得
		anim = GetComponent<Animation>();
		//!< なければエラー機能を止める
		if ( anim == null ) { enabled = false; return; }
		
		//!< アニメーション設定
		SetupAnim();
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	//!
	//! アニメーションの登録
	//!
	void SetupAnim()
	{
		//!< ダメージアニメーションの登録
		foreach( AnimationClip clip in AnimListDamage )
		{
			// Clips are played by name, so names must differ across both lists for every clip to
			// be reachable.
			anim.AddClip( clip, clip.name );
		}
		
		//!< 回避アニメーションの登録
		foreach( AnimationClip clip in AnimListAvoid )
		{
			anim.AddClip( clip, clip.name );
		}
	}
	
	public void PlayAnim( AnimType type, AVOID_ANIM avoidType = AVOID_ANIM.NONE )
	{
		//!< もし再生中なら新しくアニメーションはかけないために処理を終了する
		if ( isAnimPlaying() ) return;
		
		//!< アニメーション取得
		string animationName = GetAnimName( type, avoidType );

		//!< アニメーション名が無かった場合終了
		if ( animationName.IsNullOrEmpty() ) return;
		
		//!< アニメーション再生
		bool rValue = anim.Play( animationName );
	}

	public bool isAnimPlaying()
	{
		//!< アニメーション再生中か
		return anim.isPlaying;
	}

	public string GetAnimName( AnimType type, AVOID_ANIM avoidType = AVOID_ANIM.NONE )
	{
		//!< リスト取得
		AnimationClip[] animationList = null;
		switch( type )
		{
		case AnimType.Damage:	animationList = AnimListDamage;		break;
		case AnimType.Avoid:	animationList = AnimListAvoid;		break;
		}

		//!< null か、カウントが0の場合空を返す
		if ( animationList == null || animationList.Length <= 0 ) return string.Empty;
		
		int num = animationList.Length;
		
		//!< アニメーション選択
		int index = 0;
		// With a single clip, index 0 is used whatever the avoid direction.
		if ( num > 1 )
		{
			//!< カウントが１以上ならランダムで返す
			switch( type )
			{
			case AnimType.Damage:	
				// Random.Range with integer arguments excludes the upper bound, giving 0 to num
				// minus 1.
				index = Random.Range( 0, num );
				break;
			case AnimType.Avoid:
				//!< 回避方向に合わせて選択する
				switch ( avoidType )
				{
				case AVOID_ANIM.NONE:
				case AVOID_ANIM.RANDOM:
					index = Random.Range( 0, num );
					break;
				// Avoid lists are read as left first and right second; clips past the second are
				// only reached by NONE or RANDOM.
				case AVOID_ANIM.LEFT:
					index = 0;
					break;
				case AVOID_ANIM.RIGHT:
					index = 1;
					break;
				}
				break;
			}
		}
		
		return animationList[index].name;
	}
}
