/*
 * Builds the shop list page: TurnOn destroys the previous rows and starts ConnectingCheck, which
 * requests the shop list, waits for the API result, resizes the scroll area around the
 * vote-conversion header and calls Init to clone one row per ShopItems entry. Initialize must run
 * first, because each rebuild restores or shrinks from the default layout it caches. Rows are
 * grouped by consecutive ItemId with extra spacing between groups, and each clone's name carries
 * its index for GameMenuShopPageListIndividualControl to parse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameMenu;
public class GameMenuShopPageManager : GameMenuPrimaryPage {

	#region 定数

	/// <summary>
	/// Vertical step per row; it is negative because rows stack downwards.
	/// </summary>
	private const int BTN_UI_GRID_HEGHIT = 	-110;	// Btn & Uigridのあいだ
	/// <summary>
	/// Extra downward gap added wherever the ItemId changes between neighbouring entries.
	/// </summary>
	private const int BTN_UI_GRID_SPACE		=	-40;
	private const bool SHOP_VOTE_NONE = true;		// ショップに投票券がなくても表示させるかどうか
	#endregion


	#region インスペクタ設定項目

	public Transform ButtonBase;
	public GameObject Shop;
	public GameObject ScrollView;
	public UIScrollBar HeaderScrollBar;
	public GameObject[] topFrameObj = new GameObject[6];
	public Transform space_collider;
	public Transform ConvertPPVote;
	public Transform ConvertPPVote_Col;
	public Transform ShopPage;
	public Transform UiGrid;
	public BoxCollider button_base_Up_Col;
	
	public GameObject popAgeCheck;
	public GameObject popBuyCheck;

	
	#endregion
	
	#region メンバ変数

	private ApiProcess apiProcess = new ApiProcess();
	/// <summary>
	/// Static, so every instance shares it; rows add to it in their Start, and ConnectingCheck
	/// clears it before each rebuild.
	/// </summary>
	public static List<UILabel> iconLabel = new List<UILabel>();
	private List<Transform> buttonObj = new List<Transform>();
	private List<Transform> colliderObj = new List<Transform>();

	private bool start;
	private bool start2;
	private int d_ScrollBarSpHeight;
	private Vector3 d_ScrollViewPos;
	private Vector2 d_ScrollView_Panel_Offset;
	private Vector4 d_ScrollView_Pos_Size;
	private Vector3[] d_TopFramePos  = new Vector3[6];


	#endregion
	
	#region パブリック メソッド
	
	public override void Initialize( )
	{
		this.d_ScrollViewPos = this.ScrollView.transform.localPosition;
		this.d_ScrollView_Panel_Offset = this.ScrollView.GetComponent<UIPanel>().clipOffset;
		this.d_ScrollView_Pos_Size = ScrollView.GetComponent<UIPanel>().baseClipRegion;
		for( int i = 0; i < topFrameObj.Length; i++ )
		{
			d_TopFramePos[i] = topFrameObj[i].transform.localPosition;
		}
		this.d_ScrollBarSpHeight = HeaderScrollBar.GetComponent<UISprite>().height;
	}

	/// <summary>
	/// アクティブになる前処理
	/// </summary>
	public override void TurnOn()
	{
		this.Shop.SetActive( true );
		this.ScrollView.SetActive( false );
		this.HeaderScrollBar.gameObject.SetActive( false );
		ConvertPPVote.gameObject.SetActive( false );
		
		// Clones from the previous visit are destroyed before the new request, so rows never pile
		// up across visits.
		if( this.buttonObj.Count != 0 )
		{
			for( int i = 0; i < this.buttonObj.Count; ++i )
			{
				Destroy( this.buttonObj[ i ].gameObject );
			}
			this.buttonObj.Clear();
		}
		
		if( this.colliderObj.Count != 0 )
		{
			for( int i = 0; i < this.colliderObj.Count; ++i )
			{
				Destroy( this.colliderObj[ i ].gameObject );
			}
			this.colliderObj.Clear();
		}
		
		base.StartCoroutine( this.ConnectingCheck() );
	}

	private IEnumerator ConnectingCheck( )
	{
		Singleton<CommunicationManager>.Instance.Send.Payment_ShopListProcess();



		
		yield return base.StartCoroutine( this.apiProcess.Process( CONNECTION_PROCESS.PAYMENT_SHOP_LIST_PROCESS ) );
		
		// On an API error the scroll view stays inactive and no rows are built.
		if( !apiProcess.isError )
		{
			iconLabel.Clear();
			
			// Scroll position and offset are reset only when there is no vote item; when there is
			// one, the earlier values are kept.
			if ( !this.ShopVote() )
			{
				ScrollView.transform.localPosition = d_ScrollViewPos;
				ScrollView.GetComponent<UIPanel>().clipOffset = d_ScrollView_Panel_Offset;
				HeaderScrollBar.value = 0;
			}
			
			ScrollView.SetActive( true );
			int voiteColHeghit = 0;
			if(ShopVote())
			{
				Vector3 ConvertPPVote_Col_Size = ConvertPPVote_Col.GetComponent<BoxCollider>().size;
				Vector3 ConvertPPVoteSize = ConvertPPVote.GetComponent<BoxCollider>().size;
				float sizeY = ConvertPPVote_Col_Size.y + ConvertPPVoteSize.y;
				voiteColHeghit = (int)sizeY;
				// Moved out of the scroll view under ShopPage with dragging off, so it stays fixed
				// at y 325 above the scrolling rows.
				ConvertPPVote.parent = ShopPage;
				ConvertPPVote.GetComponent<UIDragScrollView>().enabled = false;
				ConvertPPVote.localPosition = new Vector3(ConvertPPVote.transform.localPosition.x,325,ConvertPPVote.transform.localPosition.z);
				
				// Keeps the bottom edge and lowers the top: for a region 800 high at centre y 0
				// and a sizeY of 100, the centre becomes -50 and the height 700, so the edges move
				// from ±400 to 300 and -400.
				ScrollView.GetComponent<UIPanel>().baseClipRegion = new Vector4( d_ScrollView_Pos_Size.x, d_ScrollView_Pos_Size.y  - sizeY / 2, d_ScrollView_Pos_Size.z, d_ScrollView_Pos_Size.w  - sizeY);
				
				for(int i = 0; i < topFrameObj.Length; i++ )
				{
					topFrameObj[i].transform.localPosition = new Vector3( d_TopFramePos[i].x, d_TopFramePos[i].y - sizeY, d_TopFramePos[i].z);
				}
				UISprite spBar = HeaderScrollBar.GetComponent<UISprite>();
				spBar.height = d_ScrollBarSpHeight - (int)sizeY;
			}
			else
			{
				ScrollView.GetComponent<UIPanel>().baseClipRegion = d_ScrollView_Pos_Size;
				for(int i = 0; i < topFrameObj.Length; i++ )
				{
					topFrameObj[i].transform.localPosition = d_TopFramePos[i];
				}
				UISprite spBar = HeaderScrollBar.GetComponent<UISprite>();
				spBar.height = d_ScrollBarSpHeight;
			}
			
			ConvertPPVote.gameObject.SetActive( true );
		
			Init();
			
			UIPanel panel = ScrollView.GetComponent<UIPanel>();
			
			// Counts ItemId changes between neighbouring entries; an empty list leaves spaceCount
			// at 0.
			int nowItemId = ( Singleton<ShopDataManager>.Instance.ShopItems.Count != 0 ) ? Singleton<ShopDataManager>.Instance.ShopItems[0].ItemId : 0;
			int spaceCount = 0;
			
			for( int i = 0; i < Singleton<ShopDataManager>.Instance.ShopItems.Count; i++ )
			{
				
				if( nowItemId != Singleton<ShopDataManager>.Instance.ShopItems[i].ItemId )
				{
					spaceCount++;
					nowItemId = Singleton<ShopDataManager>.Instance.ShopItems[i].ItemId;
				}
				
			}
			
			int spaceHeghit = spaceCount * BTN_UI_GRID_SPACE;
			
			int uiHeghit = Singleton<ShopDataManager>.Instance.ShopItems.Count * BTN_UI_GRID_HEGHIT + voiteColHeghit;
			
			// Both heights are negative, so the sum is negated and compared with the clip height:
			// 5 rows with 2 group changes and no vote give 550 + 80 = 630, which fits a 700 clip,
			// so scrolling is switched off.
			if( ( spaceHeghit + uiHeghit ) * -1 < panel.finalClipRegion.w ) 
			{
				this.HeaderScrollBar.gameObject.SetActive( false );
				ScrollView.GetComponent<UIScrollView>().enabled = false;
			}
			else
			{
				this.HeaderScrollBar.gameObject.SetActive( true );
				this.HeaderScrollBar.value = 0;
				ScrollView.GetComponent<UIScrollView>().enabled = true;
			}
		}
	}

	/// <summary>
	/// 非アクティブになる前処理
	/// </summary>
	public override void TurnOff()
	{

	}
	
	/// <summary>
	/// 各処理前処理
	/// </summary>
	public override void ActiveCallbackAddProcess()
	{

	}
	
	/// <summary>
	/// 各処理
	/// </summary>
	/// <param name="param">パラメータ</param>
	public override void Refresh( int param = 0 )
    {
    }

	#endregion

    private void Update()
	{
		// Runs until start2 is set: on the first frame the scroll view is away from (0, -400, 0),
		// it is snapped there with clip offset y 409 and the bar at 0, and this never happens
		// again afterwards.
		if( this.ScrollView.transform.localPosition != new Vector3( 0, -400, 0 ) && !this.start2 )
		{
		    this.ScrollView.transform.localPosition = new Vector3( 0, -400, 0 );
			this.ScrollView.GetComponent<UIPanel>().clipOffset = new Vector2( 0, 409f );
			this.HeaderScrollBar.value = 0;

			this.start2 = true;
			this.start = false;
		}
	}
	
	public void Init()
	{
		Vector3 ConvertPPVote_Col_Size = Vector3.zero;
		Vector3 ConvertPPVoteSize = Vector3.zero;
		if( this.ShopVote() )
		{
			ConvertPPVote_Col_Size = ConvertPPVote_Col.GetComponent<BoxCollider>().size;
			ConvertPPVoteSize = ConvertPPVote.GetComponent<BoxCollider>().size;
		}
		else
		{
			this.ConvertPPVote.gameObject.SetActive( false );
		}
		
		int nowItem = 0;
		int DummyItem	= 0;
		int count = 0;
		
		Vector3 cloneUpVector = Vector3.zero;
		
		if( Singleton<ShopDataManager>.Instance.ShopItems.Count != 0 )
		{
			
			DummyItem = nowItem = Singleton<ShopDataManager>.Instance.ShopItems[0].ItemId;
		
			// Templates are activated before cloning so the clones start active, then switched off
			// again afterwards so only the clones show.
			this.ButtonBase.gameObject.SetActive( true );
			this.space_collider.gameObject.SetActive( true );

			for( int i = 0; i < Singleton<ShopDataManager>.Instance.ShopItems.Count; i++ )
			{
			
			
				// The button_<i> name is what each row's GameMenuShopPageListIndividualControl
				// splits to find its ShopItems index.
				Transform obj = this.Clone( this.ButtonBase.gameObject, "Shop/ShopPage/ScrollView/UiGrid", "button_" + i );
				
				// A new ItemId starts a group one gap plus one row below the previous row and adds
				// a 50-high space collider 20 units above it.
				if( nowItem != Singleton<ShopDataManager>.Instance.ShopItems[i].ItemId )
				{
					obj.transform.localPosition = new Vector3( 0 , cloneUpVector.y + BTN_UI_GRID_SPACE + BTN_UI_GRID_HEGHIT, 0 );
					
					Transform collider = this.Clone( this.space_collider.gameObject, "Shop/ShopPage/ScrollView/UiGrid", "space_collider_" + (i - 1) + "_" + i );
					collider.localPosition = new Vector3( 0 , obj.transform.localPosition.y + 20, 0 );
					collider.localScale = new Vector3( collider.localScale.x, 50, collider.localScale.z );
					
					this.colliderObj.Add( collider );
					nowItem = Singleton<ShopDataManager>.Instance.ShopItems[i].ItemId;
				}
				else if( DummyItem != nowItem )
				{
					// Later rows in a group after the first one step one row down from the
					// previous row.
					obj.transform.localPosition = new Vector3( 0 , cloneUpVector.y + BTN_UI_GRID_HEGHIT, 0 );
				}
				else
				{
					// Rows of the first ItemId are placed by count below the vote header and the
					// upper collider: with header sizes 0 and a 10-high collider, rows go to -10
					// and -120, and a following group starts at -270.
					obj.transform.localPosition = new Vector3( 0 , BTN_UI_GRID_HEGHIT * count - ConvertPPVoteSize.y - ConvertPPVote_Col_Size.y - button_base_Up_Col.size.y, 0 );
					count++;
				}
				
				cloneUpVector = obj.transform.localPosition;
				
				buttonObj.Add( obj );
			}
		}
		
		this.ButtonBase.gameObject.SetActive( false );
		this.space_collider.gameObject.SetActive( false );
	}

	private Transform Clone(GameObject obj, string dire, string name = "")
	{
		GameObject prefab = Instantiate( obj ) as GameObject;
		// Setting parent keeps the world transform, so the scale is reset to 1 afterwards; Find
		// returns the child at the slash-separated path.
		prefab.transform.parent = this.transform.Find( dire );
		prefab.transform.localScale = new Vector3(1f, 1f, 1f);
		prefab.name = name;
		
		return prefab.transform;
	}

	/// <summary>
	/// 未使用
	/// </summary>
	/// <param name="obj"></param>
	public void BackBtn (GameObject obj)
	{
		print(obj.name);
	}

	/// <summary>
	/// Returns true as soon as any entry has ItemId 1007; this decides whether the vote-conversion
	/// header is shown and counted into the layout.
	/// </summary>
	private bool ShopVote( )
	{
		for( int i = 0; i < Singleton<ShopDataManager>.Instance.ShopItems.Count; ++i )
		{
			if( Singleton<ShopDataManager>.Instance.ShopItems[i].ItemId == 1007 )
			{
				return true;
			}
		}

		return false;
	}
	
	public struct DammyUserItemData
	{
		public int 		ItemId;
		public int 		ItemNum;
		
		// 初期化
		public DammyUserItemData( int ItemId, int ItemNum )
		{
			this.ItemId			= ItemId;
			this.ItemNum		= ItemNum;
		}
	};
}
