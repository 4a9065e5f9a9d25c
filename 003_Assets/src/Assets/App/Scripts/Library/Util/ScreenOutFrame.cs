/*
 * Compares the screen aspect with defaultWidth/defaultHeight once at start. Wider screens keep the
 * left and right bars, stretched to screen height. Taller screens keep the top and bottom bars,
 * stretched to screen width, and set the UIRoot manual height. An exact match changes nothing.
 */
using UnityEngine;

public class ScreenOutFrame : MonoBehaviour 
{

	public GameObject topSprite;

	public GameObject bottomSprite;

	public GameObject leftSprite;

	public GameObject rightSprite;

	public int defaultWidth = 640;
	public int defaultHeight = 960;


	// Use this for initialization
	void Start () 
	{
		float aspect = (float)defaultWidth / (float)defaultHeight;
		float nowaspect = (float)Screen.width / (float)Screen.height;
		
		// With the defaults (0.667), a 1536x2048 screen (0.75) takes this branch, while 1080x1920
		// (0.5625) takes the next one.
		if (aspect < nowaspect)
		{
			if (topSprite != null)		topSprite.SetActive(false);
			if (bottomSprite != null)	bottomSprite.SetActive(false);
			
			if (leftSprite != null)		leftSprite.transform.localScale = new Vector3(96, Screen.height, 0);
			if (rightSprite != null)	rightSprite.transform.localScale = new Vector3(96, Screen.height, 0);
		}
		else if (aspect > nowaspect)
		{
			GameObject obj = GameObject.Find("ScreenOutFrmaeRoot");
			if (obj != null)
			{
				UIRoot root = obj.GetComponent<UIRoot>();
				if (root != null)
				{
					// Setting manualHeight to the pixel height makes the Screen.width scale used
					// below match the screen.
					root.manualHeight = Screen.height;
				}
			}
			
			if (topSprite != null)		topSprite.transform.localScale = new Vector3(Screen.width, 96, 0);
			if (bottomSprite != null)	bottomSprite.transform.localScale = new Vector3(Screen.width, 96, 0);
			
			if (leftSprite != null)	leftSprite.SetActive(false);
			if (rightSprite != null)	rightSprite.SetActive(false);
		}
		else
		{
		}
		
		if (Application.isPlaying)
		{
			// Only this component is removed, and the sized bars stay.
			Destroy(this);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
