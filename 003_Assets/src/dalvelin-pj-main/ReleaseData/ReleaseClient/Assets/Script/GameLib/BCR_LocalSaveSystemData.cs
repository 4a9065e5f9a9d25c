/// <summary>
/// Holds the BGM and SE options, both on by default, whose public fields JsonMapper saves and
/// loads; the setters change memory only.
/// </summary>
public class BCR_LocalSaveSystemData
{
#region Option
    public bool mOptionBGM = true;
    public bool mOptionSE = true;

	public BCR_LocalSaveSystemData()
	{
		
	}
	
    public bool GetOptionBGM()
    {
        return mOptionBGM;
    }

    public void SetOptionBGM(bool flag)
    {
        mOptionBGM = flag;
    }

    public bool GetOptionSE()
    {
        return mOptionSE;
    }

    public void SetOptionSE(bool flag)
    {
        mOptionSE = flag;
    }
#endregion Option

}
