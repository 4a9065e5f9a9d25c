/*
 * Keeps a child glare mesh and, each LateUpdate, places it at the screen camera point that matches
 * this object's viewport position. Brightness and scale grow as the object nears the centre of the
 * world camera's view and, when m_isDirectionEnable is set, as its forward axis faces the camera.
 * At zero intensity they fall to m_minScaleX/Y and m_minColor. A separate transparency fades down
 * while the point is off screen or hidden behind a raycast hit, and fades back up otherwise; at
 * zero the renderer is turned off. The final colour is written into the mesh's vertex colours.
 */
using UnityEngine;

/**
 * グレア表現を実装するクラス
 * グレアで使われるメッシュをスクリプト管理にし、カメラが注視点方向にあるときが最大になるように表現する
 * あわせて、注視点がカメラの視線範囲外にある場合や影に隠れている場合はグレアを表示しない
 */
[AddComponentMenu("BCR/TPS/TPS_Glare")]
public class BCR_TPS_Glare : MonoBehaviour
{
	public GameObject m_glareAsset;		//グレアで使用するメッシュ
	public bool m_isDirectionEnable;	//射線方向を考慮するか

	private GameObject m_glareObject;	//アタッチ先に表示するグレアオブジェクト
	/// <summary>
	/// Kept between 0 and 1; it becomes the alpha multiplier.
	/// </summary>
	private float m_transparency = 0;	//グレアの透明度

	//最大値はいずれも1（最大値は指定できない）
	public float m_minScaleX = 1;			//最小の大きさ(X指定)
	public float m_minScaleY = 1;			//最小の大きさ(Y指定)
	public Color m_minColor = Color.white;	//最小の色
	public bool m_isShadeEnable = true;		//シェード上の仕組みを無効にする場合はfalse
	public float m_shadeFadeSpeed = 10;		//シェード上から抜けたときにフェードインする速度。大きいほど早く復帰

	// Use this for initialization
	void Start()
	{
		m_glareObject = Instantiate( m_glareAsset ) as GameObject;
		m_glareObject.transform.parent = transform;
		m_glareObject.layer = gameObject.layer;
		m_transparency = 1;
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	void LateUpdate()
	{

		if( BCR_TPS_Camera.GetInstance() == null )
		{
			// The glare is hidden whenever no camera instance exists.
			m_glareObject.renderer.enabled = false;
			return;
		}

		//カメラに映っている範囲座標を取得
		Vector3 viewportPosition = BCR_TPS_Camera.GetWorldCamera().WorldToViewportPoint(transform.position);

		//シェード上にいるか判定し、記録する透明度を変更
		if( IsShade( viewportPosition ) )
		{
			//影になっている、もしくは画面外
			m_transparency = Mathf.Max(m_transparency - m_shadeFadeSpeed * Time.deltaTime, 0f );
		}
		else
		{
			//影になっていないので、徐々に回復
			m_transparency = Mathf.Min(m_transparency + m_shadeFadeSpeed * Time.deltaTime, 1f );
		}

		//グレアがもろに影の上にある、記録した透明度が0以下の場合は描画をすることなく戻る
		if( m_transparency <= 0 )
		{
			m_glareObject.renderer.enabled = false;

			return;
		}
		else
		{
			m_glareObject.renderer.enabled = true;
		}

		//画面手前固定で位置決め
		viewportPosition.z = 0.0f;
		//方向の位置を戻す
		Vector3 screenPosition = BCR_TPS_Camera.GetScreenCamera().ViewportToWorldPoint(viewportPosition);
		//グレアオブジェクトをスクリーン上の位置に配置
		m_glareObject.transform.position = screenPosition;
		m_glareObject.transform.rotation = Quaternion.identity;

		//カメラの視線
		Vector3 cameraForwardDir = BCR_TPS_Camera.GetWorldCamera().transform.rotation * Vector3.forward;
		//カメラからグリント発生位置へ向かうベクトル
		Vector3 cameraDir = (transform.position - BCR_TPS_Camera.GetWorldCamera().transform.position).normalized;
		//角度制限を考慮した内積カット値を算出
		float spotLightMargin = Mathf.Cos(BCR_TPS_Camera.GetWorldCamera().fieldOfView * 0.5f * Mathf.Deg2Rad);
		//0~1の範囲で「視線に対しての角度」を出す
		float intensity = Mathf.Max(Vector3.Dot(cameraForwardDir, cameraDir) - spotLightMargin, 0) / (1 - spotLightMargin);

		//射線方向を元に減衰させるかどうか
		if( m_isDirectionEnable )
		{
			//射線方向
			Vector3 lineDir = transform.rotation * Vector3.forward;
			//グリント発生位置からカメラへ向かうベクトル
			Vector3 cameraFromLineDir = (BCR_TPS_Camera.GetWorldCamera().transform.position - transform.position).normalized;
			//射線方向と、射線発信位置から見たカメラの方向ベクトルを減衰値に保管
			intensity *= Mathf.Max(Vector3.Dot(lineDir, cameraFromLineDir),0);
		}
		//算出した大きさと、最低値との差分を算出
		float scaleRange = (1.0f - intensity);
		// This interpolates from the minimum scale to 1. With a minimum of 0.5 and intensity 0.75,
		// the scale is 0.75 + 0.5*0.25 = 0.875.
		float scaleX = intensity + m_minScaleX * scaleRange;
		float scaleY = intensity + m_minScaleY * scaleRange;

		//グレアのサイズを決定
		m_glareObject.transform.localScale = new Vector3(scaleX, scaleY, 1.0f);

		//明るさの決め打ち（グレアが用いているシェーダは加算合成）
		Color color = Color.white * intensity + m_minColor * scaleRange;

		// Only the alpha carries the shade fade; the RGB values follow intensity alone.
		color.a *= m_transparency;

		MeshFilter filter = m_glareObject.GetComponent<MeshFilter>();
		if( filter != null && filter.mesh != null )
		{
			Color[] colors = filter.mesh.colors;
			if( colors != null )
			{
				for( int i=0; i<colors.Length; i++ )
				{
					// Every vertex gets the same colour.
					colors[i] = color;
				}

				filter.mesh.colors = colors;
			}
		}
	}

	//グレアが影上にある、もしくは画面外にあるならtrueを返す
	private bool IsShade( Vector3 a_viewportPos )
	{
		//有効か判定
		if( m_isShadeEnable )
		{
			//カメラ外部か、スクリーンの後ろにあるかの判定
			if( BCR_TPS_Camera.GetWorldCamera().rect.Contains( a_viewportPos ) == false || a_viewportPos.z <= 0 )
			{
				return true;
			}

			//カメラから対象へのRay
			Ray ray = BCR_TPS_Camera.GetWorldCamera().ViewportPointToRay( a_viewportPos );

			RaycastHit hit;
			//カメラから対象へレイを飛ばす
			if( Physics.Raycast(ray, out hit, float.MaxValue,~(1<<LayerMask.NameToLayer("Ignore Raycast"))) )
			{
				//対象へのRayが途中で遮られている場合、間に何かがあるため影になっていると判定
				if( (hit.distance < (ray.origin - transform.position).magnitude) )
				{
					return true;
				}
			}
		}

		return false;
	}

    private void OnDrawGizmosSelected()
    {
		// Draws two lines as long as the camera distance: a yellow one from the object along its
		// forward axis, or toward the camera, and a white one along the camera's view.
		if (m_glareObject == null)
		{
			return;
		}
		if( BCR_TPS_Camera.GetInstance() == null )
		{
			m_glareObject.renderer.enabled = false;
			return;
		}

		Vector3 lineDir;
		Vector3 cameraDir = (BCR_TPS_Camera.GetWorldCamera().transform.position - transform.position);

		if( m_isDirectionEnable )
		{
			//射線方向
			lineDir = transform.rotation * Vector3.forward;
		}
		else
		{
			//グリント発生位置からカメラを見たベクトル
			lineDir = cameraDir.normalized;
		}

		//カメラの視線
		Vector3 cameraForwardDir = BCR_TPS_Camera.GetWorldCamera().transform.rotation * Vector3.forward;

		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(transform.position, transform.position + lineDir*cameraDir.magnitude );

		Gizmos.color = Color.white;
		Gizmos.DrawLine(BCR_TPS_Camera.GetWorldCamera().transform.position, BCR_TPS_Camera.GetWorldCamera().transform.position + cameraForwardDir*cameraDir.magnitude );
	}
}
