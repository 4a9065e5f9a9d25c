/*
 * A highlight moves across the Bar sprites one step per frame, lighting one bar white and dimming
 * the rest to half grey.
 */
using UnityEngine;

public class WaitIndicator : MonoBehaviour
{
	
	int m_IndcateCount = 0;
	
	public UISprite[] Bar;
	
	
	void ColorChange (int Point)
	{
		for (int i = Bar.Length-1; i >= 0; i--)
		{
			if (i == Point)
			{
				Bar[i].color = Color.white;
			}
			else
			{
				Bar[i].color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
			}
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		ColorChange (-1);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// With 3 bars the lit index goes 1, 2, none, 0, 1: at count 3 no index matches, so all
		// bars stay dim for that frame.
		if (Bar.Length > m_IndcateCount)
		{
			m_IndcateCount++;
		}
		else
		{
			m_IndcateCount = 0;
		}
		
		ColorChange (m_IndcateCount);
	}
}
