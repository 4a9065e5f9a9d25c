/*
 * Whenever the component is enabled and playAutomatically is set, plays the Animation's default
 * clip starting from a random point in its timeline.
 */
using UnityEngine;

//--------------------------------------
//	class
//--------------------------------------
[AddComponentMenu( "BCR/TPS/TPS_RandomStartAnimation" )]
[RequireComponent( typeof( Animation ) )]
public class BCR_TPS_RandomStartAnimation : MonoBehaviour
{
	public bool playAutomatically = true;

	void OnEnable()
	{
		if ( playAutomatically )
		{
			Play();
		}
	}

	private void Play()
	{
		Play(animation.clip.name);
	}

	private void Play( string a_animationName )
	{
		//	標本位置をランダムにして再生する
		animation.Play( a_animationName );
		// Random.value lies in [0,1], so playback jumps to any point between the clip's start and
		// end. It is set after Play so that the state is already playing.
		animation[a_animationName].normalizedTime = Random.value;
	}
}
