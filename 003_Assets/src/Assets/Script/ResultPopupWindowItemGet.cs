/*
 * Builds a vertical list of received-item rows inside a popup and resizes the popup to fit them.
 * SetGivenItemList creates one prefab row per item and has each row's
 * ResultPopupWindowItemGetParts fill itself. It then moves two groups of objects and stretches a
 * set of widgets by the extra height the rows need.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResultPopupWindowItemGet : Evac_PopupWindow
{
    /// <summary>
    /// Vertical distance between rows, in local units of itemRoot.
    /// </summary>
    private const float kItemHeight = 120;

    public Transform itemRoot;

    public GameObject itemPrefab;

    public GameObject[] changeHeightHalfMinus;
    public GameObject[] changeHeightHalfPlus;
    public GameObject[] changeHeightSize;
    private float totalHeight;

    private List<Transform> itemTransList = new List<Transform>();   

    public void SetGivenItemList(List<GivenItem> itemList)
    {
        // Local y of the next row; rows stack upward from 0 in steps of kItemHeight.
        float py = 0;

        for (int i = 0; i < itemList.Count; i++)
        {
            // Items with this id get no row and do not advance py.
            if (itemList[i].ItemId == 1005)
            {
                continue;
            }


            GameObject obj = Instantiate(itemPrefab) as GameObject;
            obj.transform.parent = itemRoot;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(0, py, 0);
			
            py += kItemHeight;
			
            ResultPopupWindowItemGetParts progress = obj.GetComponent<ResultPopupWindowItemGetParts>();
            progress.SetItemData(itemList[i]);
					
            itemTransList.Add(obj.transform);
        }

        // Extra height beyond the first row. Three rows leave py at 360, so totalHeight is 240;
        // with no rows it is -120.
        totalHeight = py - kItemHeight;

        // One group moves by minus half the extra height and the other by plus half, while the
        // size widgets grow by the full amount.
        MovePosition(changeHeightHalfMinus, -totalHeight/2);
        MovePosition(changeHeightHalfPlus, totalHeight/2);
        AddHeight(changeHeightSize, totalHeight);
    }
	
	
	void MovePosition(GameObject[] obj, float posy)
    {
        if (obj == null)
        {
            return;
        }
		
		
		
        for (int i=0; i < obj.Length; i++)
        {			
            Vector3 pos = obj[i].transform.localPosition;
            obj[i].transform.localPosition = new Vector3(pos.x, pos.y + posy , pos.z);
        }
        
    }
	
	void AddHeight(GameObject[] obj, float height)
    {
        if(obj == null)
        {
            return ;
        }
		
        for (int i=0; i < obj.Length; i++)
        {
            UIWidget widget = obj[i].GetComponent<UIWidget>();
            // The int cast truncates any fractional height.
            widget.height += (int)height;
        }
        
    }
}
