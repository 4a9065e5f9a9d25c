using UnityEngine;

namespace GameMenu
{
	/// <summary>
	/// ゲームメニュー共通の背景.
	/// </summary>
	public class GameMenuCommonBackground : MonoBehaviour
	{
		/// <summary>
		/// 背景の上に重ねる表示の並び順（CanvasのsortingOrder）.
		/// </summary>
		public static class TABLE_LIST_ID
		{
			public const int PHOTO_GET = 10;	// フォト獲得演出（GameMenuCommonPhotoGet.Initializeの既定値）
		}
	}
}
