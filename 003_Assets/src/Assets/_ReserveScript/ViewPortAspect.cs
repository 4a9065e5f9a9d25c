/*
 * A camera's viewport rect and orthographic size are set so that a design-space draw area, 640×960
 * by default, keeps its aspect on any screen. Start copies the public settings into working
 * values, switching to the tall height and draw values when isAutoChangeForIPhone is set and
 * GlobalDataManager reports TALL, and matches the UIRoot height. ViewportChange then either
 * centers the area with pillar or letter bars, or takes the isOriginalAspect path that scales from
 * a fixed 640-wide base. Unless allways is set, the component removes itself after Start in play
 * mode; otherwise LateUpdate recomputes each frame.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class ViewPortAspect : MonoBehaviour {

	public bool editChange;
	public bool allways;
	public Camera sourceCamera;
	private Camera myCamera;
//	EDITOR上でチェックに使用するためのパブリック化
	public bool isAutoChangeForIPhone;
	
	//↑の機能のオリジナル版
	public bool isOriginalAspect;
	
	public float defaultWidth		= 640f;
	public float defaultHeight		= 960f;
	
	public Vector2 drawPosition		= Vector2.zero;
	public Vector2 drawSize			= new Vector2( 640f, 960f );

	//ロングディスプレイ時の値
	public float drawPositionYTall;
	public float defaultHeightTall	= 1136f;
	public float drawSizeYTall		= 1136f;

	//計算自体はこっちの変数を元に計算を行う
	private float 	useDefaultWidth		= 640f;
	private float 	useDefaultHeight	= 960f;
	
	private Vector2 useDrawPosition		= Vector2.zero;
	private Vector2 useDrawSize			= new Vector2( 640f, 960f );
	
	public UIRoot uiRoot;

	/// <summary>
	/// Because of ExecuteInEditMode this also runs in the editor, where the self-destroy at the end
	/// is skipped.
	/// </summary>
	void Start(){

		//初期値を使用数値に
		this.useDefaultWidth	= this.defaultWidth;
		this.useDefaultHeight	= this.defaultHeight;
		
		this.useDrawPosition	= new Vector2(drawPosition.x, drawPosition.y);
		this.useDrawSize		= new Vector2(drawSize.x, drawSize.y);

		if(this.isAutoChangeForIPhone)
		{
			// IPOENX_TALLからHEIGHTが変わる場合は追加
			if ( GlobalDataManager.GetAspectType() == GlobalDataManager.ASPECTTYPE.TALL ) 
			{
				//Deviceがロングサイズだったら
				this.useDefaultHeight	= this.defaultHeightTall;
				
				this.useDrawPosition	= new Vector2(drawPosition.x, drawPositionYTall);
				this.useDrawSize		= new Vector2(drawSize.x, drawSizeYTall);
				
				// 3D表現場合 一致しない場合はバグのもととなるので　UIもあわせる
				if( uiRoot != null) uiRoot.manualHeight = 1136;
			} 
			else
			{
				// 3D表現場合 一致しない場合はバグのもととなるので　UIもあわせる
				if( uiRoot != null) uiRoot.manualHeight = 960;
			}
		}

		//アスペクト比較する先相手のCOMPONENT取得
		this.myCamera = gameObject.GetComponent<Camera>();
		
		//現在のアスペクト比の変更
		this.ViewportChange();
		
		
		// Without allways the rect is set once, and later screen size changes are not followed.
		if( this.allways == false && Application.isPlaying ) Destroy(this);
		
	}
	
	void LateUpdate(){

		if( this.allways == true ) this.ViewportChange();
		
	}

	private void ViewportChange(){

		//アスペクト比計算
		float push_aspect = this.useDefaultWidth / this.useDefaultHeight;
		// For example, a 640×960 design gives 0.667 and a 1080×1920 screen gives 0.5625, so the
		// design is wider than the screen and the letterbox branch applies.
		float screen_aspect = (float)Screen.width / (float)Screen.height;

		//それぞれアスペクト比を変更
		float x = this.useDrawPosition.x / this.useDefaultWidth;
		// x, y, w and h start as 0–1 fractions of the design size, the form Camera.rect uses.
		float y = this.useDrawPosition.y / this.useDefaultHeight;
		float w = this.useDrawSize.x / this.useDefaultWidth;
		float h = this.useDrawSize.y / this.useDefaultHeight;
		
		// This path fits by GlobalDataManager.aspectOverType instead of push_aspect, using a fixed
		// 640 width and a height of 960 or 1136.
		if(this.isOriginalAspect == true)
		{
			float temp_default_height = 0;
			
			//フルスクリーンモードがロングモードの場合
			if ( GlobalDataManager.GetAspectType() == GlobalDataManager.ASPECTTYPE.TALL )
			{
				//ロング端末による他端末に適応させる
				temp_default_height = 1136F;
			}
			else
			{
				temp_default_height = 960F;
			}
			
			float temp_w_height = 0;
			float temp_w_width = 0;
			
			float temp_rect_change_w = 0;
			
			// On HEIGHT, 640 is scaled to fill the screen width and the base height becomes
			// base×scale pixels; otherwise the base height fills the screen and the width becomes
			// 640×scale pixels. temp_w_width ends up as the pixel height and temp_rect_change_w as
			// the pixel width.
			if( GlobalDataManager.aspectOverType == GlobalDataManager.ASPECT_OVER_TYPE.HEIGHT )
			{
				//Heightのほうが基本Overフラグ
				//横
				
				temp_w_height = (float)Screen.width / 640F;
				
				//基本の高さがどこまで行ったらアスペクトになるかを計算
				temp_w_width = temp_default_height * temp_w_height;
				temp_rect_change_w = (float)Screen.width;
			}
			else
			{
				//Widthのほうが基本Overフラグ
				//横
				
				temp_w_height = (float)Screen.height / temp_default_height;
				
				//基本の幅がどこまで行ったらアスペクトになるかを計算
				temp_w_width = (float)Screen.height;
				temp_rect_change_w = 640F * temp_w_height;
				
			}
			
			w = this.useDrawSize.x / 640F;
			w = (temp_rect_change_w / (float)Screen.width) * w;
			
			// Only positions left of or below the middle are shifted by the centering margin. For
			// example, a 1536×2048 screen on the width branch with base 960 scales by 2.133,
			// giving 1365 px and a margin of (1 − 1365/1536)/2 ≈ 0.056.
			if(x < 0.5f)
			{
				float po = (1F - temp_rect_change_w / (float)Screen.width) / 2.0f;
				x = po + this.useDrawPosition.x / this.useDefaultWidth;
			}
			
			//縦
			h = this.useDrawSize.y / temp_default_height;
			h = (temp_w_width / (float)Screen.height) * h;
			
			if(y < 0.5f)
			{
				float qo = (1F - temp_w_width / (float)Screen.height) / 2.0f;
				y = qo + this.useDrawPosition.y / this.useDefaultHeight;
			}
			
			this.myCamera.rect = new Rect(x, y, w, h);
			// The orthographic size is the draw height as a fraction of the design height, so a
			// full-height area gives 1.
			this.myCamera.orthographicSize = this.useDrawSize.y / this.useDefaultHeight;

			return;
		}
		
		//比較する
		if( push_aspect < screen_aspect ){
			//押す画面のアスペクトのが大きい場合
			float tempW = push_aspect / screen_aspect;
			// The screen is wider, so width shrinks and the area is centered horizontally: 640×960
			// on 1920×1080 gives tempW 0.667/1.778 = 0.375 and tempX 0.3125.
			float tempX = (1f - tempW) * 0.5f;
			
			x = tempX + tempW * x;
			y = y;
			w = tempW * w;
			h = h;
			
			Rect newRect = new Rect(x, y, w,h);
			
			this.myCamera.rect = newRect;
			
		}else if( push_aspect > screen_aspect ){
			//現在の画面のが大きい場合
			float tempH = screen_aspect / push_aspect;
			// The screen is narrower, so height shrinks and the area is centered vertically: the
			// 1080×1920 example gives tempH 0.844 and tempY 0.078.
			float tempY = (1f - tempH) * 0.5f;
			
			x = x;
			y = tempY + tempH * y;
			w = w;
			h = tempH * h;
			
			Rect newRect = new Rect(x, y, w,h);
			
			this.myCamera.rect = newRect;
		}else{
			//相互同じ場合
			Rect newRect = new Rect(x, y, w,h);
			
			// With equal aspects the design fractions are used unchanged.
			this.myCamera.rect = newRect;
		}
		

		//基準高さで設定する
		this.myCamera.orthographicSize = this.useDrawSize.y / this.useDefaultHeight;

	}
	
	
	
}
