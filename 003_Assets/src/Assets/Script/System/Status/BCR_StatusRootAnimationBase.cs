/*
 * Status screen animation base whose PlayAnimation override does nothing for any type.
 */
using BCR.Status.RootAnimation;

/// <summary>
/// ステータス画面アニメーションの基底クラス.
/// </summary>
public class BCR_StatusRootAnimationBase : BCR_RootAnimationBase<ANIMATION_TYPE>
{
	public override void PlayAnimation( ANIMATION_TYPE _type )
	{
	
	}
}
