/*
 * Each frame, turns the object toward the camera around the Y axis only, then adds a roll of
 * rotationZ.
 */
using UnityEngine;

/// <summary>
/// 弾のBoardを、Y軸方向だけカメラを向くスクリプト
/// </summary>
public class LookAtCameraYonly : MonoBehaviour {
	public Camera cameraToLookAt;
	public float rotationZ;
	
	// Use this for initialization
	void Start () {
	}


	void Update(){
		LookAtCamera();
	}
	
    void OnRenderObject()
    {
    }

    // 弾を、Y 軸方向にカメラを注視する関数
    void LookAtCamera () {
        Vector3 v = cameraToLookAt.transform.position - transform.position;
		// Keeping only the height gap puts the target at the camera's x and z but this object's
		// height: object (0,0,0) and camera (3,5,4) give target (3,0,4).
		v.x = v.z = 0.0f;
		transform.LookAt (cameraToLookAt.transform.position - v);
		transform.Rotate(0, 0, rotationZ);
    }
}
