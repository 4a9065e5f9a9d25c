/*
 * Releases the player camera's look-at target and completes in the same frame it runs; with no
 * player camera it completes without doing anything. Being async, it lets later commands run while
 * its trigger is pending.
 */
using UnityEngine;

/// <summary>
/// カメラフォーカス解除
/// </summary>
public class BCR_TPS_ScriptCommandCameraUnfocus : BCR_TPS_ScriptCommand
{
	public BCR_TPS_ScriptCommandCameraUnfocus( Param a_param, int a_id )
		: base(a_param, a_id)
	{
	}
	
	protected override bool OnUpdate( float a_dt )
	{
		BCR_TPS_PlayerCamera camera = BCR_TPS_Camera.GetPlayerCamera();
		if ( camera!=null ) {
			camera.UnsetLookAtTarget();
		}
		
		return true;
	}
	
	protected override bool IsAsyncCommand()
	{
		return true;	// 前方待ちしない
	}

	/// <summary>
	/// All counts are zero, so formatting leaves every argument array empty.
	/// </summary>
	protected override int GetIntParamNum() { return 0; }
	protected override int GetFloatParamNum() { return 0; }
	protected override int GetStringParamNum() { return 0; }
	protected override int GetObjectParamNum() { return 0; }

	private enum ArgsInt
	{
		Max
	}
	
	private enum ArgsFloat
	{
		Max
	}
	
	private enum ArgsString
	{
		Max
	}
	
	private enum ArgsObject
	{
		Max
	}
}
