namespace GameMenuTutorial
{
	/// <summary>
	/// チュートリアルの矢印の向き
	/// </summary>
	public enum ARROW_DIR
	{
		UP,
		DOWN,
		LEFT,
		RIGHT,
	}
}
