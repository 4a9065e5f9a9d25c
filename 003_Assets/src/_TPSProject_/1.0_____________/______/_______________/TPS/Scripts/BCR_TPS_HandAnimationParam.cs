using UnityEngine;

[AddComponentMenu("BCR/TPS/BCR_TPS_HandAnimationParam")]
public class BCR_TPS_HandAnimationParam : ScriptableObject {
	[System.Serializable]
	public class Property {
		public	AnimationClip	clip;
		public	bool			playReverse;
	}

	[System.Serializable]
	public class Subset {
		public 	Property[] list;
		public	int			layer;

		public Subset() {
			list = new Property[ 5 ];
		}
	}	


	[SerializeField]
	Subset	m_subsetTable;				//	ステートのリスト。


	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize() {
		m_subsetTable = new Subset();
	}

	/// <summary>
	/// Sets the subset.
	/// </summary>
	/// <param name="a_subset">A_subset.</param>
	public void SetSubset( Subset a_subset ) {
		m_subsetTable	=	a_subset;
	}
	
	/// <summary>
	/// Gets the subset.
	/// </summary>
	/// <returns>The subset.</returns>
	public Subset GetSubset(){
		return	m_subsetTable;
	}
	
}
