/*
 * Banner prefab component whose only method, OnBanner, has an empty body.
 */
using UnityEngine;

public class BCR_Prefab_Banner : MonoBehaviour
{
	void OnBanner()
	{
	}
}
