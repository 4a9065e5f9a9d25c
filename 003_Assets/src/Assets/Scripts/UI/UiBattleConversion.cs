/*
 * Drives the battle's zone-change UI: it plays the Start, Zone and End animations under
 * UiBattle_Conversion, shows a white scene mask and fades out the battle HUD group by group. The
 * constructor caches every object by path up front, so all of them must exist when it runs.
 * AddTweem must run before EndAnimPhase, because EndAnimPhase only looks up the FTweenNGUIColor
 * components that AddTweem adds. PlayUiAnimation records the object it started, and ObjectInactive
 * and the timing getters read from that object.
 */
using UnityEngine;
using System.Collections.Generic;
using CynoLor;

public class UiBattleConversion : MonoBehaviour {


	/// <summary>
	/// Indexes m_GameObjects, in the same order as UI_OBJ_NAMES.
	/// </summary>
	public enum eUIobject{
		START,
		ZONE ,
		END ,
		MAX
	}
	
	/// <summary>
	/// Values are used as start slots into m_EndAnimObj. Phase3 = 3 skips 2 because Phase2 covers
	/// slots 1 and 2. The full map is Phase1 0, Phase2 1-2, Phase3 3, Phase4 4, Phase5 5 and Phase6
	/// 6-8.
	/// </summary>
	public enum ePhase{
		Phase1,
		Phase2,
		Phase3 = 3,
		Phase4 ,
		Phase5,
		Phase6,
		MAX
	}
	
	/// <summary>
	/// Order matches the paths in EndAnimObj and the slots of m_EndAnimObj; MAX (9) is the slot
	/// count.
	/// </summary>
	public enum eEndAnimObj{
		InterfaceDeco03_1,
		InterfaceDeco01_2,
		InterfaceDeco02_2,
		InterfaceDeco04_grp_3,
		StageProcessMap_4,
		MenuButton_5,
		TimeLimit_6,
		TimeLimitAnime_7,
		UiBattle_Player_8,
		MAX
	}	
	
	static readonly string ROOT = "UIRoot";
	static readonly string ROOT_PATH_CONVERSION = "UIRoot/UiBattle_Conversion";
	static readonly string ROOT_PATH_WHITE = "UIRoot/UiBattle_SceneMaskWhite";
	static readonly string ROOT_PATH_DECORECTION = "UIRoot/UiBattle_Decoration";
	static readonly string ROOT_PATH_UPPER = "UIRoot/UiBattle_Upper";
	static readonly string ROOT_PATH_PLAYER = "UIRoot/UiBattle_Player";
	
	CynoLor.FTweenNGUIColor f_SceneMaskWhite;
	static readonly string[] UI_OBJ_NAMES = {"Start","Zone","End"};

	GameObject nowAnimationObj;
	GameObject m_Decoration;
	
	/// <summary>
	/// Paths are relative to UIRoot, and their order must stay in step with eEndAnimObj.
	/// </summary>
	static readonly string[] EndAnimObj ={
		"UiBattle_Decoration/InterfaceDeco03" ,
		"UiBattle_Decoration/InterfaceDeco01" , 
		"UiBattle_Decoration/InterfaceDeco02" , 
		"UiBattle_Decoration/InterfaceDeco04_grp" ,
		"UiBattle_Upper/StageProcessMap" ,
		"UiBattle_Upper/MenuButton" ,
		"UiBattle_Upper/TimeLimit" ,
		"UiBattle_Upper/TimeLimitAnime" ,
		"UiBattle_Player"
	};

	
	GameObject[] m_GameObjects = new GameObject[3];
	
	GameObject[] m_EndAnimObj = new GameObject[9];

	/// <summary>
	/// Each Conversion child has autoplay turned off and stays hidden until PlayUiAnimation. The
	/// white mask stays hidden until PlayWhiteAnimation.
	/// </summary>
	public UiBattleConversion(){
		
		Transform root  = GameObject.Find(ROOT_PATH_CONVERSION).transform;
		for(int i = 0 ; i < UI_OBJ_NAMES.Length ; i++){
			m_GameObjects[i] = root.Find(UI_OBJ_NAMES[i]).gameObject;
			m_GameObjects[i].animation.playAutomatically = false;
			m_GameObjects[i].SetActive(false);
		}

		f_SceneMaskWhite = GameObject.Find(ROOT_PATH_WHITE).GetComponent<CynoLor.FTweenNGUIColor>();
		f_SceneMaskWhite.gameObject.SetActive(false);

		m_Decoration = GameObject.Find(ROOT_PATH_DECORECTION);

		Transform root2  = GameObject.Find(ROOT).transform;
		for(int i = 0 ; i < (int)eEndAnimObj.MAX ; i++){
			m_EndAnimObj[i] = root2.Find(EndAnimObj[i]).gameObject;
		}		
	}
		
	/// <summary>
	/// Activates the object, plays its default clip by name and records it as nowAnimationObj. For
	/// ZONE with a map count, the two FontNum sprites get count+1 and count+2: nowMapCount 0 gives
	/// ConversionFontNum1 for the current zone and ConversionFontNum2 for the next. The default -1
	/// leaves the digits as they are.
	/// </summary>
	public void PlayUiAnimation (eUIobject animObj , int nowMapCount = -1){
		
		if(m_GameObjects[(int)animObj].animation==null){
			return ;
		}
		
		string animName = m_GameObjects[(int)animObj].animation.clip.name;
		
		nowAnimationObj = m_GameObjects[(int)animObj];
		
		m_GameObjects[(int)animObj].SetActive(true);
		m_GameObjects[(int)animObj].animation.Play(animName);
		
		if( animObj == eUIobject.ZONE && nowMapCount != -1 ){
			
			int mapNow = nowMapCount+1;
			
			UISprite nowSprite = m_GameObjects[(int)animObj].transform.Find("CnvFont/ZoneNow/FontNum").GetComponent<UISprite>();
			nowSprite.spriteName = "ConversionFontNum" + mapNow.ToString();
			
			
			mapNow++;

			nowSprite = m_GameObjects[(int)animObj].transform.Find("CnvFont/ZoneNext/FontNum").GetComponent<UISprite>();
			nowSprite.spriteName = "ConversionFontNum" + mapNow.ToString();
		}
		
	}

	public void ObjectInactive(){
		nowAnimationObj.SetActive(false);
	}

	/// <summary>
	/// This and GetAnimationLegnth read the clip name from animObj but the state from
	/// nowAnimationObj, so call them only after PlayUiAnimation with the same animObj.
	/// </summary>
	public float GetAnimationTimeLine(eUIobject animObj){
		string animName = m_GameObjects[(int)animObj].animation.clip.name;
		return 	nowAnimationObj.animation[animName].time;
	}

	public float GetAnimationLegnth(eUIobject animObj){
		string animName = m_GameObjects[(int)animObj].animation.clip.name;
		return 	nowAnimationObj.animation[animName].length;
	}


	/// <summary>
	/// Shows the white mask and returns half the tween's duration at once, without waiting.
	/// </summary>
	public float PlayWhiteAnimation(){
		f_SceneMaskWhite.gameObject.SetActive(true);
		return f_SceneMaskWhite.duration/2f;
	}

	public float GetDecorationAnimationLegnth(){
		string animName = m_Decoration.animation.clip.name;
		return m_Decoration.animation[animName].length;
	}

	/// <summary>
	/// Adds a tween that starts at alpha 0 and changes only alpha to each sprite under Decoration,
	/// Upper and Player, and to each label under Upper and Player. Decoration labels get none.
	/// </summary>
	public void AddTweem(){

		UISprite[] uispBase = GameObject.Find(ROOT_PATH_DECORECTION).GetComponentsInChildren<UISprite>();
		for(int i = 0 ; i < uispBase.Length ; i++){
			
			var fTween = uispBase[i].gameObject.AddComponent<FTweenNGUIColor>();
			fTween.from.a = 0f;
			fTween.onlyAlpha = true;
		}

		uispBase = GameObject.Find(ROOT_PATH_UPPER).GetComponentsInChildren<UISprite>();
		for(int i = 0 ; i < uispBase.Length ; i++){
			
			var fTween = uispBase[i].gameObject.AddComponent<FTweenNGUIColor>();
			fTween.from.a = 0f;
			fTween.onlyAlpha = true;
		}

		UILabel[] uispBase2 = GameObject.Find(ROOT_PATH_UPPER).GetComponentsInChildren<UILabel>();
		for(int i = 0 ; i < uispBase2.Length ; i++){
			
			var fTween = uispBase2[i].gameObject.AddComponent<FTweenNGUIColor>();
			fTween.from.a = 0f;
			fTween.onlyAlpha = true;
		}

		uispBase = GameObject.Find(ROOT_PATH_PLAYER).GetComponentsInChildren<UISprite>();
		for(int i = 0 ; i < uispBase.Length ; i++){
			
			var fTween = uispBase[i].gameObject.AddComponent<FTweenNGUIColor>();
			fTween.from.a = 0f;
			fTween.onlyAlpha = true;
		}

		uispBase2 = GameObject.Find(ROOT_PATH_PLAYER).GetComponentsInChildren<UILabel>();
		for(int i = 0 ; i < uispBase2.Length ; i++){
			
			var fTween = uispBase2[i].gameObject.AddComponent<FTweenNGUIColor>();
			fTween.from.a = 0f;
			fTween.onlyAlpha = true;
		}
	}

	/// <summary>
	/// Scratch lists that EndAnimPhase clears and refills on each call.
	/// </summary>
	List<FTweenNGUIColor> FtData = new List<FTweenNGUIColor>();
	List<FTweenNGUIColor> FtData_L = new List<FTweenNGUIColor>();
	public void EndAnimPhase(ePhase phase){
		
		FtData.Clear();
		FtData_L.Clear();

		// nowMaxIndex is how many slots past the phase's own index are faded as well: Phase6 (6)
		// takes slots 6, 7 and 8.
		int nowMaxIndex = 0;
		switch(phase){
		case ePhase.Phase1:
		case ePhase.Phase3:
		case ePhase.Phase4:
		case ePhase.Phase5:
			nowMaxIndex = 0;
			break;
		case ePhase.Phase2:
			nowMaxIndex = 1;
			break;
		case ePhase.Phase6:
			nowMaxIndex = 2;
			break;
		}

		for(int j = 0 ;j <= nowMaxIndex ;j++){
			UISprite[] uispBase = m_EndAnimObj[((int)phase + j)].GetComponentsInChildren<UISprite>();
			for(int i = 0 ; i < uispBase.Length ; i++){
				FTweenNGUIColor f_tween = uispBase[i].GetComponent<FTweenNGUIColor>();
				FtData.Add(f_tween);
			}
		}

		for(int j = 0 ;j <= nowMaxIndex ;j++){
			UILabel[] uispBase2 = m_EndAnimObj[((int)phase + j)].GetComponentsInChildren<UILabel>();
			for(int i = 0 ; i < uispBase2.Length ; i++){
				FTweenNGUIColor f_tween = uispBase2[i].GetComponent<FTweenNGUIColor>();
				FtData_L.Add(f_tween);
			}
		}

		// Only objects that are active in themselves are faded. The tween colour is set to the
		// current colour at full alpha, then played in REVERSE with 0.3.
		for(int i = 0 ; i < FtData.Count ; i ++){
			UISprite uispWork = FtData[i].GetComponent<UISprite>();
			FTweenNGUIColor fWork = FtData[i];
			if(uispWork.gameObject.activeSelf){
				var color = uispWork.color;
				color.a = 1;
				fWork.color = color;

				// In Phase4 and Phase6, some named sprites are switched off at once instead of
				// being left only to the fade.
				switch(phase){
				case ePhase.Phase4:
					switch(uispWork.gameObject.name){
					case "PlayerPositionMarker":
					case "AreaChipW":
						uispWork.enabled = false;
						break;
					}
					break;
				case ePhase.Phase6:
					switch(uispWork.gameObject.name){
					case "Decomposer_btn":
					case "Paralyzerr_btn":
					case "Eliminator_btn":
					case "TimeLimitBaseEff":
						uispWork.enabled = false;
						break;
					}
					break;
				default:
					break;
				}


				fWork.Play(FTWEENSTYLE.REVERSE,0.3f);
			}
		}

		// Labels go through the same steps, with Count switched off in Phase4 and TimeCountEff_lbl
		// in Phase6.
		for(int i = 0 ; i < FtData_L.Count ; i ++){
			UILabel uispWork = FtData_L[i].GetComponent<UILabel>();
			FTweenNGUIColor fWork = FtData_L[i];
			if(uispWork.gameObject.activeSelf){
				var color = uispWork.color;
				color.a = 1;
				fWork.color = color;

				if(phase == UiBattleConversion.ePhase.Phase4){
					switch(uispWork.gameObject.name){
					case "Count":
						uispWork.enabled = false;
						break;
					}
				}
				if(phase == UiBattleConversion.ePhase.Phase6){
					switch(uispWork.gameObject.name){
					case "TimeCountEff_lbl":
						uispWork.enabled = false;
						break;
					}
				}

				
				fWork.Play(FTWEENSTYLE.REVERSE,0.3f);
			}
		}
	}
}
