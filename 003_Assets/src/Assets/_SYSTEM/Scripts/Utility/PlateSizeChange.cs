/*
 * Keeps the object's local scale at the width:height ratio set in the inspector. The scale is
 * recomputed after every camera render, in edit mode as well because of ExecuteInEditMode.
 */
using UnityEngine;

//縦横のサイズに合わせてPlateサイズを変更する
[ExecuteInEditMode]
[System.Serializable]
public class PlateSizeChange : MonoBehaviour {
	public int width;		//サイズ変更する際のアスペクト比を設定
	public int height;
	
	//*********************************************************
	//最初に１回だけ実行する処理
	//*********************************************************
	void Start (){
		
	}
	
	//*********************************************************
	//毎フレーム実行する処理
	//*********************************************************
	void Update () {
		
	}
	
	
	//*********************************************************
	//カメラのレンダリング終了後に行われるコールバック
	//*********************************************************
	void OnRenderObject () {
		SizeChange();
	}
	
	//*********************************************************
	//アスペクト比をもとにplateのサイズを変更する
	//*********************************************************
	void SizeChange (){
		
		// The x scale is the reference. With width 16, height 9 and an x scale of 2, scale is
		// 0.5625, so y and z both become 1.125. The casts stop 9/16 from truncating to 0, and a
		// width of 0 gives Infinity, or NaN if height is also 0.
		float scale = (float)height / (float)width;
		
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.x * scale, transform.localScale.x * scale );
	}
}
