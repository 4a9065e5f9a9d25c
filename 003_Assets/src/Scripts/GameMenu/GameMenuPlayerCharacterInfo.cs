/*
 * Shows one player's name, crime coefficient and portrait in a menu entry, and refreshes them
 * every frame from the assigned PlayerBase. SetPlayerBaseData stores the data and builds a
 * SupportCharacter from it. Update redraws the labels and the over icon and plate, and rebuilds
 * the portrait sprite only when the gender changes. InfoButtonClick opens a popup with that
 * support data and the current player.
 */
using UnityEngine;

using GameMenu;

namespace GameMenu
{
	public class GameMenuPlayerCharacterInfo : MonoBehaviour
	{
		// キャラクター名
		public UILabel PlayerName;
		
		public UILabel CrimeCoefTotal;
		
		public GameObject Button;
		
		// キャラクター画像
		public GameObject CharPhoto;

		public GameObject InfoDialog;
		
		public GameObject OverIcon;
		
		public GameObject OverPlate;

	   	public PlayerBase Data = null;

		public SupportCharacter SupportData = null;

		/// <summary>
		/// Starts at -1 so the first Update with data builds the portrait, unless Gender is also
		/// -1.
		/// </summary>
		private int genderId = -1;

		private void MakeCharPhotSprite()
		{
			UISprite sprite = CharPhoto.GetComponent<UISprite>();
			string str;
			if  (this.Data != null)
			{
				if (sprite != null)
				{
					// A Gender of 0 picks the same sprite as 1.
					str = Evac_MenuCharaPageObject.MakePlayerPhotSprite( (this.Data.Gender != 0) ? this.Data.Gender : 1 );
					if (Singleton<GlobalDataManager>.Instance.extraType == EXTRA_UI.CHIMI)
					{
						str += "_EX";
					}
					sprite.spriteName = str;
				}
			}
			else
			{
				// 画像が空
				sprite.spriteName = string.Empty;
			}
		}
		
		/// <summary>
		/// ボタン押した時の処理。
		/// </summary>
		public void InfoButtonClick()
		{
			if( this.InfoDialog != null )
			{
				// 救助者情報情報表示
				if ( this.Data != null )
				{
					GameMenuCharacterPopWindowSupportCharInfo window =  (GameMenuCharacterPopWindowSupportCharInfo) Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab( this.InfoDialog );

					if ( window != null )
					{
						window.SetSupportCharacterData( this.SupportData );
						window.SetPlayerBaseData( Singleton<PlayerDataManager>.Instance.Player );
					}
				}
			}
		}
		
		// Use this for initialization
		void Start () 
		{
			this.PlayerName.text = string.Empty;
			
			this.CrimeCoefTotal.text = string.Empty;

			this.Button.SetActive( true );
			this.CharPhoto.SetActive( false );
		}
	   
		// Update is called once per frame
		void Update ()
		{
			if( this.Data != null )
			{
				{
					// The sprite name is rebuilt only when Gender changes, not every frame.
					if( this.Data.Gender != genderId )
					{
						this.MakeCharPhotSprite();
						genderId = this.Data.Gender;
					}
				}
				
				this.CharPhoto.SetActive( true );
				
				this.PlayerName.text = "[b]" + this.Data.Name;
			
				// CrimeCoef is shown with one decimal place, so 123 becomes "12.3".
				this.CrimeCoefTotal.text = ( this.Data.CrimeCoef / 10 ).ToString() + "." + ( this.Data.CrimeCoef % 10 ).ToString();


				// Copies Data into SupportData every frame, so the info popup gets current values.
				GameMenuEvacUtility.ConvertPlayerBaseToSupportCharacter(SupportData,Data);
				GameMenuEvacUtility.SetActive(OverIcon,Data.IsOver);
				GameMenuEvacUtility.SetActive(OverPlate,Data.IsOver);
				if( this.CrimeCoefTotal != null )
				{
					GameMenuEvacUtility.SetColor( CrimeCoefTotal, GameMenuEvacUtility.GetCrimCoefColor( Data ) );
					CrimeCoefTotal.effectStyle = UILabel.Effect.Outline;
					// The outline uses the second color that GetCrimCoefColor gives when its extra
					// flag is true.
					CrimeCoefTotal.effectColor = GameMenuEvacUtility.GetCrimCoefColor( Data, true );
					CrimeCoefTotal.effectDistance = new Vector2( 1.0f, 1.0f );
				}
			}
		}

		public void SetPlayerBaseData ( PlayerBase In )
		{
		    this.Data = In;
			this.SupportData = new SupportCharacter();
			GameMenuEvacUtility.ConvertPlayerBaseToSupportCharacter( this.SupportData, In );
		}
	}
}
