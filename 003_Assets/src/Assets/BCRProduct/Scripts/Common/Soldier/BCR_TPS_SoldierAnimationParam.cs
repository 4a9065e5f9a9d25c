/*
 * A ScriptableObject table of animation subsets indexed by BCR_TPS_SoldierAnimationSubsetType.
 * Each subset holds clip slots plus the animation layer they play on, and
 * BCR_TPS_SoldierAnimation.Setup reads them through GetSubset.
 */
using UnityEngine;
using System;

//------------------------------------------------------------------------------
/// <summary>
/// 奤Υѥ᡼
/// </summary>
//------------------------------------------------------------------------------
[AddComponentMenu("BCR/TPS/TPS_SoldierAnimationParam")]
public class BCR_TPS_SoldierAnimationParam : ScriptableObject
{
	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	[Serializable]
	public class Property
	{
		/// <summary>ưԳưΤäơˎΤѤ</summary>
		public	AnimationClip		clip;
		/// <summary>ưԳΥեư򼫳ưФƤϤʤʤ</summary>
		public	bool				playReverse;
	}

	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	[Serializable]
	public class Subset
	{
		/// <summary>ưԳƾ</summary>
		public	Property[]			list;
		/// <summary>ư꥿쥤䡼ֹ</summary>
		public	int					layer;

		public	Subset()
		{
			// A new subset starts with five empty slots, each null until a Property is assigned.
			list	= new Property[ 5 ];
		}
	}

	/// <summary>
	/// Serialized with the asset. Initialize replaces it with five null entries, which GetSubset
	/// returns until SetSubset fills them.
	/// </summary>
	[SerializeField] private	Subset[]	m_subsetTable;


	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	public	void	Initialize()
	{
		m_subsetTable	= new Subset[ 5 ];
	}
	//--------------------------------------------------------------------------
	public	void	SetSubset( BCR_TPS_SoldierAnimationSubsetType a_subsetType, Subset a_subset )
	{
		// The enum value is the index, so a value outside the table's length throws
		// IndexOutOfRangeException.
		m_subsetTable[ (int)a_subsetType ]	= a_subset;
	}
	//--------------------------------------------------------------------------
	public	Subset	GetSubset( BCR_TPS_SoldierAnimationSubsetType a_subsetType )
	{
		return m_subsetTable[ (int)a_subsetType ];
	}
}
