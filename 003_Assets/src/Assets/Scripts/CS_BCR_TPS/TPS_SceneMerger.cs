using UnityEngine;

//--------------------------------------
//	class
//--------------------------------------
[AddComponentMenu( "BCR/TPS/TPS_SceneMerger" )]
public class BCR_TPS_SceneMerger : MonoBehaviour
{
}
