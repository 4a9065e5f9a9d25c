/*
 * Lets tutorial screens be tuned live, in edit mode as well, by pushing inspector values into the
 * GameMenuTutorialManager singleton. SetTestMode switches the manager's custom mode on or off.
 * When switching on, it sends the current position, character, message, hole, arrows and pictures.
 * While active, Update resends the main position every frame and sends the other values only when
 * they differ from the prev* copies. Start seeds those copies so nothing is resent on the first
 * frame. ShowSettingValue turns the same values into the text of an Entry creation call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameMenuTutorial
{
	[ExecuteInEditMode]
	public class GameMenuTutorialTest : MonoBehaviour
	{
		[HideInInspector]
		public bool isTestActive = false;
		public float mainPosY;
		public CHARA_TYPE charaType;
		/// <summary>
		/// Each prev* field holds the value last sent to the manager, and Update compares against
		/// it so only changes are pushed.
		/// </summary>
		private CHARA_TYPE        prevCharaType;
		[HideInInspector]
		public string     messageText;
		private string    prevText;
		public bool       isHoleFullScreen = false;
		public bool       isClearColor = false;
		public bool       isAnyTouch = false;
		public Rect       holeRect;
		public UIWidget.Pivot    holePivot;
		private bool      isPrevFullScreen = false;
		private bool      isPrevClearColor = false;
		private Rect      prevRect;
		private UIWidget.Pivot   prevPivot;

		public ArrowData[] arrow;
		public PictureData[] picture;

		void Start()
		{
			prevCharaType = charaType;
			prevText = messageText;

			isPrevFullScreen = isHoleFullScreen;
			isPrevClearColor = isClearColor;
			prevRect = holeRect;
			prevPivot = holePivot;
		}

		void Update()
		{
			if( isTestActive == true )
			{
				GameMenuTutorialManager mgr = GameMenuTutorialManager.Instance;

				mgr.SetMainPos( mainPosY );

				if( prevCharaType != charaType )
				{
					prevCharaType = charaType;
					mgr.SetCharaSprite( charaType );
				}

				if( prevText != messageText )
				{
					prevText = messageText;
					mgr.SetMessage( messageText );
				}

				// Full-screen, clear colour, rect and pivot all feed this one flag because the
				// hole is re-applied as a whole: changing only the pivot still calls SetHoleRect
				// with the current rect and then SetColor.
				bool isChange = false;
				if( isPrevFullScreen != isHoleFullScreen )
				{
					isPrevFullScreen = isHoleFullScreen;
					isChange = true;
				}
				if( isClearColor != isPrevClearColor )
				{
					isPrevClearColor = isClearColor;
					isChange = true;
				}

				if( prevRect != holeRect )
				{
					prevRect = new Rect( holeRect.x, holeRect.y, holeRect.width, holeRect.height );
					isChange = true;
				}
				if( prevPivot != holePivot )
				{
					prevPivot = holePivot;
					isChange = true;
				}

				if( isChange == true )
				{
					// In full-screen mode the rect and pivot are ignored, and only the
					// clear-colour flag is passed.
					if( isHoleFullScreen == true )
					{
						mgr.colMgr.SetFullScreen( isClearColor );
					}
					else
					{
						mgr.colMgr.SetHoleRect( holeRect, holePivot );
						mgr.colMgr.SetColor( isClearColor );
					}
				}
			}
		}

		// テストモードセット.
		public void SetTestMode( bool enable )
		{
			GameMenuTutorialManager mgr = GameMenuTutorialManager.Instance;

			isTestActive = enable;
			mgr.SetCustom(  isTestActive );

			if( isTestActive == true )
			{
				mgr.SetMainPos( mainPosY );
				mgr.SetCharaSprite( charaType );
				mgr.SetMessage( messageText );


				if( isHoleFullScreen == true )
				{
					mgr.colMgr.SetFullScreen( false );
				}
				else
				{
					mgr.colMgr.SetHoleRect( holeRect, holePivot );
				}

				// 矢印.
				UpdateArrow();

				// 画像.
				UpdatePicture();
			}
		}
		
		public void UpdateArrow()
		{
			GameMenuTutorialManager mgr = GameMenuTutorialManager.Instance;

			// A null or empty array clears the manager's arrows by passing null; otherwise a fresh
			// List is built from the array, so later inspector edits need another call to take
			// effect.
			if( arrow != null && arrow.Length>0 )
			{
				mgr.SetArrow( new List<ArrowData>( arrow ) );
			}
			else
			{
				mgr.SetArrow( null );
			}
		}
		
		public void UpdatePicture()
		{
			GameMenuTutorialManager mgr = GameMenuTutorialManager.Instance;
			
			if( picture != null && picture.Length>0 )
			{
				mgr.SetPicture( new List<PictureData>( picture ) );
			}
			else
			{
				mgr.SetPicture( null );
			}
		}



		// 通常データに直してログ表示.
		public void ShowSettingValue()
		{
			string text = String.Empty;
			string tab1 = "\t\t\t";
			string tab2 = "\t\t\t\t\t\t  ";

			// The full-screen variant leaves out the any-touch flag, rect and pivot, and the
			// arguments written below follow the same split.
			if( isHoleFullScreen == false )
			{
				text = tab1 + "Entry.Create( " + mainPosY + ",\n";
			}
			else
			{
				text = tab1 + "Entry.CreateBgFullScreen( " + mainPosY + ",\n";
			}

			text += tab2 + "CHARA_TYPE." + charaType + ",\n";
			// Newlines are escaped as \n so the message stays a single-line string literal in the
			// generated text.
			text += tab2 + "\"" + messageText.Replace("\n","\\n") + "\",\n";

			if( isHoleFullScreen == false )
			{
				text += ( tab2 + ( isAnyTouch ? "true" : "false" ) + ",\n" );
				text += ( tab2 + "new Rect( " + holeRect.x + ", " + holeRect.y + ", " + holeRect.width + ", " + holeRect.height + " ),\n" );
				text += ( tab2 + "UIWidget.Pivot." + holePivot + ",\n" );
			}

			text += ( tab2 + ( isClearColor ? "true" : "false" ) + ",\n" );

			if( arrow != null && arrow.Length > 0 )
			{
				text += ( tab2 + "new ArrowData[]{\n" );
				for( int i = 0; i < arrow.Length; i++ )
				{
					// A separator goes before every element but the first, so the last element
					// gets no trailing comma.
					if( i > 0 )
					{
						text += ",\n";
					}
					text += ( tab2 + "\tnew ArrowData( " + arrow[i].pos.x + ", " + arrow[i].pos.y + ", ARROW_DIR."+arrow[i].dir+" )" );
				}
				text += ( "\n" + tab2 + "}" + ",\n" );
			}
			else
			{
				text += tab2 + "null,\n";
			}

			if( picture != null && picture.Length > 0 )
			{
				text += ( tab2 + "new PictureData[]{\n" );
				for( int i = 0; i < picture.Length; i++ )
				{
					if( i > 0 )
					{
						text += ",\n";
					}
					text += ( tab2 + "\tnew PictureData( \"" + picture[i].name + "\", " + picture[i].pos.x + ", " + picture[i].pos.y + " )" );
				}
				// The picture array is the final argument, so it closes without a comma, and the
				// same holds for the null branch.
				text += ( "\n" + tab2 + "}" + "\n" );
			}
			else
			{
				text += tab2 + "null\n";
			}

			text += (tab1+tab1 + ")");
		}

	}
}
