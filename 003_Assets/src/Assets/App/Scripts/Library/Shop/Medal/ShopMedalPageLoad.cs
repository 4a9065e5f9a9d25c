/*
 * Each time the page is enabled, it hands the medal manager to the list loader and rebuilds the
 * list with -1 as the layer argument.
 */
using UnityEngine;

public class ShopMedalPageLoad : MonoBehaviour 
{
	public GameObject listCamera;
	public ShopMedalManager shopMedalManager;

	public ShopMedalListLoad listLoader;

	void Start()
	{
	}

	void OnEnable()
	{
		listLoader.medalManager = shopMedalManager;
		listLoader.UpdateList(-1);
	}

	void OnDisable()
	{
	}
}
