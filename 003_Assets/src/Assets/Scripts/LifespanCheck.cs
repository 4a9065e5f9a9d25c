using UnityEngine;

/// <summary>
/// MenuManagerが無い時にobjをインスタンスするクラス
/// </summary>
public class LifespanCheck : MonoBehaviour {

    public GameObject obj;

	// Use this for initialization
	void Start () {
        GameObject MenuManager = GameObject.Find("MenuManager");
        if (MenuManager == null)
        {
            Instantiate(obj);
        }

        Destroy(this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
