/*
 * Keeps three ring effects at random spots under this object, replacing a ring with a new one once
 * its SpriteTweenRealScale stops playing.
 */
using System;
using System.Collections.Generic;
using System.Security;
using UnityEngine;

public class GameMenuTitleEffectRing : MonoBehaviour 
{
	//--------------------------
	//Const
	private const int EFFECT_COUNT = 3;
	//--------------------------

	public GameObject EffectRing;
	
	private List<GameObject> EFR = new List<GameObject>();
	
	private GameObject MakeEffectObject()
	{
		GameObject LastObj = null;
		LastObj = Instantiate(	EffectRing ) as GameObject;
		LastObj.transform.parent = transform;
		// Integer Random.Range excludes its maximum, so x spans -320 to 319 and y spans -568 to
		// 567; the scale starts at zero.
		Vector3 Pos = new Vector3( UnityEngine.Random.Range( -320,320 ),UnityEngine.Random.Range( -568,568 ),1.0f );
		LastObj.transform.localPosition = Pos;
		LastObj.transform.localScale = new Vector3( 0.0f,0.0f,0.0f );
		return LastObj;
	}
	
	private void Start()
	{
		for ( int i = 0; i < EFFECT_COUNT;++i ) {
			EFR.Add( MakeEffectObject() );
		}
	}
	
	private void Update()
	{
		GameObject DestroyObj = null;
		//オブジェクトを確認
		foreach ( GameObject Obj in EFR ) {
			SpriteTweenRealScale SprTween = Obj.GetComponent<SpriteTweenRealScale>();
			if ( SprTween != null && SprTween.playing == false ) {
				DestroyObj = Obj;
				break;
			}
		}
		//該当オブジェクトがあれば破棄して新たにオブジェクトを生成
		if ( DestroyObj != null ) {
			// At most one ring is replaced per frame, and the list is changed only after the
			// foreach ends, as the enumeration requires.
			DestroyObject( DestroyObj );
			EFR.Remove( DestroyObj );
			EFR.Add( MakeEffectObject() );
		}
	}
}
