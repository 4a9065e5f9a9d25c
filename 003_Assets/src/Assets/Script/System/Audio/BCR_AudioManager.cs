/*
 * Audio manager subclass whose overrides only defer to the base; its static helper instantiates
 * the prefab when no instance exists and sets PlayWithZeroVolume on the new one.
 */
using UnityEngine;

/// <summary>
/// オーディオ管理.
/// </summary>
public class BCR_AudioManager : OBMEREX_AudioManager
{
	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Initialize()
	{
		base.Initialize();
	}

	/// <summary>
	/// 初めのUpdateの前に呼ばれる.
	/// </summary>
	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// 更新.
	/// </summary>
	protected override void Update()
	{
		base.Update();
	}
	
	/// <summary>
	/// オーディオデータ生成 文字列からファイル名を特定.
	/// </summary>
	protected override OBMEREX_AudioObject CreateAudioData( string _id )
	{
		OBMEREX_AudioObject t_result = base.CreateAudioData( _id );
		if ( t_result == null )
		{
			return null;
		}

		return t_result;
	}

	public static void CreateAudioManager( GameObject _prefabAC )
	{
		if( OBMEREX_AudioManager.Instance == null )
		{
			// Audio Manager生成.
			GameObject.Instantiate( _prefabAC );
			
			// Instance is read again after Instantiate, since it is set only if the prefab's
			// manager registers itself while being created.
			if ( OBMEREX_AudioManager.Instance != null  )
			{
				OBMEREX_AudioManager.Instance.PlayWithZeroVolume = true;
			}
		}
	}
}
