/*
 * Keeps a rolling set of loading-screen effects on screen. Start spawns four copies of the prefab
 * with open delays of 0, 1, 2 and 3 seconds. Each frame, Update finds one whose IsActive has gone
 * false, removes and destroys it, and spawns a replacement with a 0.5 second delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameMenuNowLoadingEffectStatusExport : MonoBehaviour
{
    public GameObject EffectStautsPrefab; // エフェクトのプレファブ
    /// <summary>
    /// Holds the effects that had a GameMenuNowLoadingEffectStatus component and were told to play.
    /// </summary>
    private List<GameObject> PopObject = new List<GameObject>();
    
    private const int EFFECT_COUNT = 4; // 最大エフェクト数

    private void MakeObject(float OpenTime)
    {
        GameObject Pop = GameObject.Instantiate(EffectStautsPrefab) as GameObject;
        if (Pop != null)
        {
            Pop.transform.parent = this.transform;
        }

        GameMenuNowLoadingEffectStatus status = Pop.GetComponent<GameMenuNowLoadingEffectStatus>();
        if (status != null)
        {
            status.OpenTime = OpenTime;
            PopObject.Add(Pop);
            status.Play();
        }
    }
    //! 初期化
	void Start()
    {
        for(int i = 0; i < EFFECT_COUNT; i++)
        {
            MakeObject(1.0f * i);
        }
	}
	
    //! 更新
    void Update()
    {
        GameObject RemoveObject = null;

        foreach( GameObject Obj in PopObject )
        {
            GameMenuNowLoadingEffectStatus status = Obj.GetComponent<GameMenuNowLoadingEffectStatus>();
            if (status.IsActive == false)
            {
                RemoveObject = Obj;
                // Only the first finished effect is replaced per frame, and any others wait for
                // later frames.
                break;
            }
        }

        if (RemoveObject != null)
        {
            PopObject.Remove(RemoveObject);
            Destroy(RemoveObject);
            RemoveObject = null;
            MakeObject(0.5f);
        }
    }
}
