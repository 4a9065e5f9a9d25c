/*
 * Boot screen: Start runs BCR_MainSystem.Setup and a 0.2 second delay, after which Update waits
 * for a touch or left click and then loads the TITLE scene with a fade.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ゲーム起動時に実行されるクラス.
/// </summary>
public class BCR_Boot : MonoBehaviour
{
	private Animation mAnimation;
	
	private bool mStart;
	private bool mEnd;
	
	private void Start()
	{
		BCR_MainSystem.Setup();
		
		this.mEnd = false;
		
		StartCoroutine( Coroutine_Start() );
	}

	IEnumerator Coroutine_Start()
	{
		yield return new WaitForSeconds( 0.2f );
		
		mStart = true;
	}
	
	private void Update()
	{
		if ( this.mEnd )
		{
			return;
		}
		
		// Input during the first 0.2 seconds is ignored until the coroutine sets mStart.
		if ( !this.mStart )
		{
			return;
		}
		
		bool tStartCondition = false;
		
		if ( Input.touchCount > 0 )
		{
			tStartCondition = true;
		}
		
		if ( Input.GetMouseButtonDown( 0 ) )
		{
			tStartCondition = true;
		}

		if ( tStartCondition )
		{
			// mEnd is set before LoadLevel so later frames return early and cannot request the
			// load again.
			this.mEnd = true;
			BCR_SceneManager.Instance.LoadLevel( BCR_SceneManager.SCENE_ID.TITLE, BCR_SceneManager.SCENE_ANIM_TYPE.FADE );
		}
	}
}
