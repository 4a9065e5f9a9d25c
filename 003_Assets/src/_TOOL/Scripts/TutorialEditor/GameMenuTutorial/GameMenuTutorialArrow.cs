/*
 * Controls one tutorial arrow sprite. Awake caches the object's transform, which SetDirection then
 * rotates about Z to point one of four ways. SetDepth changes the sprite's draw order, and Release
 * destroys the arrow's GameObject.
 */
using UnityEngine;
using AssetBundleManagerCS;
using CynoLor;
using GameMenuTutorial;

/*
===========================================================================
チュートリアルの矢印表示クラス
===========================================================================
*/
public class GameMenuTutorialArrow : MonoBehaviour
{
	private Transform arrowTrs	= null;
	public UISprite sprite		= null;

	private void Awake()
	{
		arrowTrs = gameObject.transform;
	}

	//=============================================================================
	/*!
	 * @brief	矢印の向きを設定する
	 * @param	direction	上下左右
	 * @retval	none
	 */
	//=============================================================================
	public void SetDirection(ARROW_DIR direction)
	{
		float z = 0.0f;
		switch(direction)
		{
		// The mapping treats the unrotated sprite as pointing down: UP turns it 180 degrees, LEFT
		// -90 and RIGHT 90. An unlisted value leaves z at 0, which points down.
		case ARROW_DIR.UP:		z = 180.0f;		break;
		case ARROW_DIR.DOWN:	z = 0.0f;		break;
		case ARROW_DIR.LEFT:	z = -90.0f;		break;
		case ARROW_DIR.RIGHT:	z = 90.0f;		break;
		}

		// Assigning eulerAngles replaces the world rotation instead of adding to it, so repeated
		// calls do not accumulate.
		arrowTrs.eulerAngles = new Vector3(0, 0, z);
	}

	//=============================================================================
	/*!
	 * @brief	描画深度を設定する
	 * @param	depth	描画深度
	 * @retval	none
	 */
	//=============================================================================
	public void SetDepth(int depth)
	{
		sprite.depth = depth;
	}

	//=============================================================================
	/*!
	 * @brief	解放を行い、自身を削除する
	 * @param	none
	 * @retval	none
	 */
	//=============================================================================
	public void Release()
	{
		Destroy(gameObject);
	}
}
