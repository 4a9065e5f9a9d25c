/*
 * Plays gun clips on a legacy Animation component, using a clip list taken from a
 * BCR_TPS_GunAnimationParam. Setup must run first. It finds or adds the Animation, copies the
 * subset's clips and layer, registers each clip under its own name, and sets m_enabled. The
 * enum-based methods index that list with the integer value of the id. They return defaults when
 * disabled, when the slot is null or when the slot has no clip. CrossFadeAnimation carries the
 * playback position from one clip to the next.
 */
using UnityEngine;

[AddComponentMenu( "BCR/TPS/BCR_TPS_GunAnimation" )]
public class BCR_TPS_GunAnimation : MonoBehaviour
{
	//-----------------------------------
	// public class.
	//-----------------------------------
	public class Subset
	{
		public BCR_TPS_GunAnimationParam.Property[] animationList;
		public int layer;
	}

	//-----------------------------------
	// work variable.
	//-----------------------------------
	private Subset  m_animSubsetList;
	/// <summary>
	/// Set only by Setup; every enum-based method checks it first.
	/// </summary>
	private bool    m_enabled;
    private Animation m_animation;
    private BCR_TPS_Gun m_target;

	//-----------------------------------
	// public method.
	//-----------------------------------
	public void Setup( BCR_TPS_Gun a_target, BCR_TPS_GunAnimationParam a_animationParam )
	{
        m_target = a_target;
        m_animation = m_target.GetComponent<Animation>();
        if (m_animation == null)
        {
            m_animation = m_target.gameObject.AddComponent<Animation>();
        }

		BCR_TPS_GunAnimationParam.Subset subset = a_animationParam.GetSubset();
		var sub = new Subset();

		sub.animationList = subset.list;
		sub.layer = subset.layer;
		m_animSubsetList = sub;


		// 全てのアニメーションをAnimationに登録する
		AddAnimation( sub );
		m_enabled = true;
	}

	private void AddAnimation( Subset a_subset )
	{
		var count = a_subset.animationList.Length;
		for ( int i = 0 ; i < count ; ++ i )
		{
			var clip = a_subset.animationList[i].clip;
			if ( clip == null )
			{
				continue;
			}

			// Clips already registered by name are skipped, so a clip shared by two slots keeps
			// the layer and blend it got first.
			if ( m_animation.GetClip( clip.name ) != null )
			{
				continue;
			}

			m_animation.AddClip( clip, clip.name );
			AnimationState state = m_animation[clip.name];
			state.layer = a_subset.layer;
			state.blendMode = AnimationBlendMode.Blend;
		}
	}

    public void AddAnimation( AnimationClip a_clip )
    {
        // Registers the clip without setting its layer or blend mode.
        m_animation.AddClip(a_clip, a_clip.name);
    }

    public void PlayAnimation(string a_animName)
    {
        if (m_animation == null)
        {
            return;
        }

        // 再生中のアニメを停止
        m_animation.Stop();
        m_animation.Play(a_animName);
    }

    public float PlayAnimation( BCR_TPS_GunAnimationType a_animId )
    {
        return PlayAnimation(a_animId, 0f);
    }

	public float PlayAnimation( BCR_TPS_GunAnimationType a_animId, float a_fadeTime )
	{
		if( ! m_enabled )
		{
			return 0.0f;
		}

		// The id must be smaller than the list length, which the param's Subset constructor sets
		// to six.
		BCR_TPS_GunAnimationParam.Property asset = m_animSubsetList.animationList[(int)a_animId];
		if ( asset == null )
		{
			return 0.0f;
		}
		if ( asset.clip == null )
		{
			return 0.0f;
		}

		// A positive fade cross-fades; zero or a negative fade switches at once.
		if ( a_fadeTime > 0f )
		{
			m_animation.CrossFade( asset.clip.name, a_fadeTime );
		}
		else
		{
			m_animation.Play( asset.clip.name );
		}

		return 0.0f;
	}

	public void SeekAnimation( BCR_TPS_GunAnimationType a_animId, float a_seekNormalizedTime )
	{
		if( ! m_enabled )
		{
			return;
		}

		BCR_TPS_GunAnimationParam.Property asset = m_animSubsetList.animationList[(int)a_animId];
		if ( asset == null )
		{
			return;
		}
		if ( asset.clip == null )
		{
			return;
		}

		AnimationState state = m_animation[asset.clip.name];
		// 0 is the start of the clip and 1 is its end.
		state.normalizedTime = a_seekNormalizedTime;
	}

	/**
	 * IDから対象のアニメーションを取得
	 */
	public AnimationState GetAnimationState( Subset a_animSubset, BCR_TPS_SoldierAnimationType a_animId )
	{
		// Indexes the gun clip list with a BCR_TPS_SoldierAnimationType value and reads from
		// m_animSubsetList.
		BCR_TPS_GunAnimationParam.Property asset = m_animSubsetList.animationList[(int)a_animId];
		if ( asset == null )
		{
			return null;
		}
		if ( asset.clip == null )
		{
			return null;
		}

		return m_animation[asset.clip.name];
	}

    public void Stop()
    {
        m_animation.Stop();
    }

	/**
	 * クロスフェードさせる
	 */
	public float CrossFadeAnimation( BCR_TPS_GunAnimationType a_fromAnimId, BCR_TPS_GunAnimationType a_toAnimId, float a_fadeTime )
	{
		if( ! m_enabled )
		{
			return 0.0f;
		}

		if( m_animSubsetList.animationList[(int)a_fromAnimId] == null )
		{
			return 0.0f;
		}
		if( m_animSubsetList.animationList[(int)a_toAnimId] == null )
		{
			return 0.0f;
		}

		BCR_TPS_GunAnimationParam.Property fromAsset = m_animSubsetList.animationList[(int)a_fromAnimId];
		if ( fromAsset.clip == null )
		{
			return 0.0f;
		}

		BCR_TPS_GunAnimationParam.Property toAsset = m_animSubsetList.animationList[(int)a_toAnimId];
		if ( toAsset.clip == null )
		{
			return 0.0f;
		}

 		// 遷移元のアニメ位置を記録
		float normalizedTime = m_animation[fromAsset.clip.name].normalizedTime;


		if ( a_fadeTime > 0f )
		{
			m_animation.CrossFade( toAsset.clip.name, a_fadeTime );
		}
		else
		{
			m_animation.Play( toAsset.clip.name );
		}


		// 遷移先のアニメに位置を反映する
		AnimationState state = m_animation[toAsset.clip.name];
		// For example, a source at 0.4 puts the target at 40% of its own length.
		state.normalizedTime = normalizedTime;

		// 仕上げにサンプリングしておく
		m_animation.Sample();

		// Seconds left in the target clip: a length of 2.0 at time 0.8 gives 1.2.
		return state.length - state.time;
	}

	public float GetAnimationLegnth( BCR_TPS_SoldierAnimationType a_animId )
	{
		if( ! m_enabled )
		{
			return 0.0f;
		}

		BCR_TPS_GunAnimationParam.Property asset = m_animSubsetList.animationList[(int)a_animId];
		if ( asset == null )
		{
			return 0.0f;
		}
		if ( asset.clip == null )
		{
			return 0.0f;
		}

		return m_animation[asset.clip.name].clip.length;
	}

	public bool IsPlaying( BCR_TPS_GunAnimationType a_animId )
	{
		if( ! m_enabled )
		{
			return false;
		}

		BCR_TPS_GunAnimationParam.Property asset = m_animSubsetList.animationList[(int)a_animId];
		if ( asset == null )
		{
			return false;
		}
		if ( asset.clip == null )
		{
			return false;
		}

		return m_animation.IsPlaying(asset.clip.name);
	}


}
