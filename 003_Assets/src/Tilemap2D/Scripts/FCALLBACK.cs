namespace CynoLor
{
	/// <summary>
	/// 引数なしのコールバック
	/// </summary>
	public delegate void FCALLBACK();
}
