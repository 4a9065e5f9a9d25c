/*
 * Reparents this accessory under a descendant of the given root whose name equals
 * m_attachNodeName. When the name is null or empty, or no descendant matches, it reparents under
 * the root itself.
 */
using UnityEngine;

// 兵士のアクセサリ(防具・装飾). 兵士の指定の骨に取り付ける.
[AddComponentMenu("BCR/TPS/TPS_Accessory")]
public class BCR_TPS_Accessory : MonoBehaviour
{
	public string	m_attachNodeName;		// 取り付ける骨の名前(空ならルート)

	// 装着.
	public void Attach( Transform a_root )
	{
		Transform node = FindNode( a_root, m_attachNodeName );
		transform.SetParentKeepLocalTransform( node != null ? node : a_root );
	}

	// 名前の一致する子孫を探す.
	private static Transform FindNode( Transform a_parent, string a_name )
	{
		if( string.IsNullOrEmpty( a_name ) ){
			return null;
		}
		foreach( Transform child in a_parent ){
			if( child.name == a_name ){
				return child;
			}
			// Depth-first: a match deep under an earlier child wins over a later sibling with the
			// same name.
			Transform found = FindNode( child, a_name );
			if( found != null ){
				return found;
			}
		}
		return null;
	}
}
