/*
 * Defines one tutorial step and its display parts. An Entry holds the text, its Y position and
 * character expression, the touchable hole and its pivot, background flags, optional arrows and a
 * special-processing type. The private constructors are reached only through three factories:
 * Create builds a step with a hole, CreateBgFullScreen a full-screen step that advances on any
 * touch, and CreateExType a textless special step. ArrowData and PictureData carry a position plus
 * either a direction or an image name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameMenuTutorial
{
	/*
	===========================================================================
	矢印の表示情報
	===========================================================================
	*/
	[System.Serializable]
	public class ArrowData
	{
		public ARROW_DIR dir;		///< 矢印の向き
		public Vector2 pos;			///< 矢印の座標

		/// <summary>
		/// With no arguments, this gives a down arrow at the origin.
		/// </summary>
		public ArrowData(float x = 0, float y = 0, ARROW_DIR direction = ARROW_DIR.DOWN)
		{
			dir = direction;
			pos = new Vector2(x, y);
		}
	}

	/*
	===========================================================================
	画像の表示情報
	===========================================================================
	*/
	[System.Serializable]
	public class PictureData
	{
		public string name;			///< 画像ファイル名
		public Vector2 pos;			///< 画像の座標

		public PictureData(string fileName, float x, float y)
		{
			name = fileName;
			pos = new Vector2(x, y);
		}
	}

	/*
	===========================================================================
	チュートリアルの1ステップ分の情報
	===========================================================================
	*/
	public class Entry
	{
		/// <summary>
		/// partsPicture is accepted but not stored, so pictList remains null for every Entry built
		/// here.
		/// </summary>
		private Entry(float y, CHARA_TYPE type_, string text_, Rect holeRect, ArrowData[] partsArrow = null, PictureData[] partsPicture = null)
		{
			posy = y;
			type = type_;
			text = text_;
			hole = holeRect;

			// arrowList stays null for both a null array and an empty one, so readers must handle
			// null. The list is a new copy, so later changes to the source array do not affect it.
			if (partsArrow != null && partsArrow.Length > 0)
			{
				arrowList = new List<ArrowData>(partsArrow);
			}
		}

		/// <summary>
		/// Only exType is set here; CreateExType fills in the remaining fields through its
		/// initializer.
		/// </summary>
		private Entry(EX_TYPE ex)
		{
			exType = ex;
		}

		public float posy { get; set; }					///< 説明文のY座標
		public CHARA_TYPE type { get; set; }			///< キャラの表情
		public string text { get; set; }				///< 説明文
		public bool isAnyTouch { get; set; }			///< どこをタッチしても進むか
		public Rect hole { get; set; }					///< 操作可能な範囲
		public UIWidget.Pivot holePivot { get; set; }	///< 操作可能な範囲のアンカー
		public bool isBgFullScreen { get; set; }		///< 背景を画面全体に表示するか
		public bool isBgClearColor { get; set; }		///< 背景を透明にするか
		public List<ArrowData> arrowList { get; set; }	///< 矢印のリスト
		public List<PictureData> pictList { get; set; }	///< 画像のリスト
		public EX_TYPE exType { get; set; }				///< 特殊処理の種類

		//=============================================================================
		/*!
		 * @brief	操作範囲を指定したステップを作成する
		 */
		//=============================================================================
		public static Entry Create(float y, CHARA_TYPE type_, string text_, bool isAnyTouch_, Rect holeRect, UIWidget.Pivot pivot, bool isClearColor = false, ArrowData[] partsArrow = null, PictureData[] partsPicture = null)
		{
			// The object initializer runs after the constructor, so the pivot, touch and
			// background flags override the constructor defaults. exType is set to NONE
			// explicitly.
			return new Entry(y, type_, text_, holeRect, partsArrow, partsPicture)
			{
				holePivot = pivot,
				isAnyTouch = isAnyTouch_,
				isBgFullScreen = false,
				isBgClearColor = isClearColor,
				exType = EX_TYPE.NONE
			};
		}

		//=============================================================================
		/*!
		 * @brief	背景を画面全体に表示するステップを作成する
		 */
		//=============================================================================
		public static Entry CreateBgFullScreen(float y, CHARA_TYPE type_, string text_, bool isClearColor = false, ArrowData[] partsArrow = null, PictureData[] partsPicture = null)
		{
			// The hole is a zero-size Rect, and holePivot keeps its default value.
			return new Entry(y, type_, text_, new Rect(), partsArrow, partsPicture)
			{
				isAnyTouch = true,
				isBgFullScreen = true,
				isBgClearColor = isClearColor,
				exType = EX_TYPE.NONE
			};
		}

		//=============================================================================
		/*!
		 * @brief	特殊処理を行うステップを作成する
		 */
		//=============================================================================
		public static Entry CreateExType(EX_TYPE ex)
		{
			// A special step has no text and CHARA_TYPE.NONE. It advances on any touch, over a
			// full-screen clear background.
			return new Entry(0.0f, CHARA_TYPE.NONE, string.Empty, new Rect(), null, null)
			{
				isAnyTouch = true,
				isBgFullScreen = true,
				isBgClearColor = true,
				exType = ex
			};
		}
	}
}
