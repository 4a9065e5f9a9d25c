/// <summary>
/// Does nothing and completes as soon as its trigger fires; because it is not async, every later
/// command waits while that trigger is pending, so it works as a wait point in the script.
/// </summary>
public class BCR_TPS_ScriptCommandNone : BCR_TPS_ScriptCommand
{
	public BCR_TPS_ScriptCommandNone( Param a_param, int a_id )
		: base(a_param, a_id)
	{
	}

	protected override bool OnUpdate( float a_dt )
	{
		return true;
	}
	
	protected override bool IsAsyncCommand()
	{
		return false;	// 前方待ち
	}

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
