/*
 * Wraps one UISprite whose image and draw depth can be set, and destroys its own game object on
 * Release.
 */
using UnityEngine;

public class GameMenuTutorialPicture : MonoBehaviour
{
	public UISprite sprite;

	public void SetSprite( string name )
	{
		sprite.spriteName = name;
		sprite.MakePixelPerfect();
	}

	public void SetDepth( int depth )
	{
		sprite.depth = depth;
	}

	// 解放.
	public void Release()
	{
		Destroy( gameObject );
	}
}
