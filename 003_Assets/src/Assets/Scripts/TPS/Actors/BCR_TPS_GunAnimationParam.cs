/*
 * A ScriptableObject that holds one serialized Subset: a layer plus a list of clip slots, each
 * with a clip and a reverse flag, which BCR_TPS_GunAnimation reads through GetSubset. Initialize
 * replaces it with an empty subset.
 */
using UnityEngine;
using System;

[AddComponentMenu("BCR/TPS/BCR_TPS_GunAnimationParam")]
public class BCR_TPS_GunAnimationParam : ScriptableObject
{
	//-----------------------------------
	// inspector class.
	//-----------------------------------
	[System.Serializable]
	public class Property
	{
		public AnimationClip clip;
		public bool playReverse;
	}

	[System.Serializable]
	public class Subset
	{
		public Property[] list;
		public int layer;
		public Subset()
		{
			// The slots are indexed by BCR_TPS_GunAnimationType, so this length limits which ids
			// can be used.
			list = new Property[6];
		}
	}


	//-----------------------------------
	// inspector field.
	//-----------------------------------
	[SerializeField]
	private Subset m_subsetTable = null;


	public void Initialize()
	{
		m_subsetTable = new Subset();
	}

	public void SetSubset( Subset a_subset )
	{
		m_subsetTable = a_subset;
	}

	public Subset GetSubset()
	{
		return m_subsetTable;
	}
}
