/*
 * Draws a flat four-vertex quad centred on the object, built in code from a size, a UV rectangle
 * and a colour. The public fields hold the wanted values, and the m_mesh* fields hold what was
 * last written to the mesh. Update compares the two and rewrites only the part that differs, so
 * SetUV and SetColor take effect on the next Update, while SetSize writes at once.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_UISprite")]
public class BCR_TPS_UISprite : MonoBehaviour {

	public Material		m_material;

	public Vector2		m_size		= new Vector2(1.0f, 1.0f);
	public Vector2		m_uvLT		= new Vector2(0.0f, 1.0f);
	public Vector2		m_uvRB		= new Vector2(1.0f, 0.0f);
	public Color		m_color		= Color.white;

	private Mesh		m_mesh;

	private Vector2		m_meshSize;
	private Vector2		m_meshUVLT;
	private Vector2		m_meshUVRB;
	private Color		m_meshColor;

	// Use this for initialization
	void Start()
	{
		if( m_mesh == null ){ CreateMesh(); }
	}
	
	// Update is called once per frame
	void Update()
	{
		if( m_size != m_meshSize ){ SetMeshSize(); }
		if( m_uvLT != m_meshUVLT || m_uvRB != m_meshUVRB ){ SetMeshUV(); }
		if( m_color != m_meshColor ){ SetMeshColor(); }
	}

	public void Create( Vector2 a_size, Vector2 a_uvLT, Vector2 a_uvRB, Color a_color, Material a_material )
	{
		m_size		= a_size;
		m_uvLT		= a_uvLT;
		m_uvRB		= a_uvRB;
		m_color		= a_color;
		m_material	= a_material;

		CreateMesh();
	}

	public void SetVisible( bool a_isVisible )
	{
		if( m_mesh == null ){ CreateMesh(); }
		gameObject.SetActive(a_isVisible);
	}

	public bool IsVisible()
	{
		return gameObject.activeInHierarchy;
	}

	public void SetSize( Vector2 a_size )
	{
		m_size = a_size;
		if( m_mesh != null ){ SetMeshSize(); }
		else				{ CreateMesh(); }
	}

	public void SetUV( Vector2 a_uvLT, Vector2 a_uvRB )
	{
		m_uvLT = a_uvLT;
		m_uvRB = a_uvRB;
	}

	public void SetColor( Color a_color )
	{
		m_color = a_color;
	}

	private void SetMeshSize()
	{
		m_meshSize = m_size;
		float w = m_meshSize.x * 0.5f;
		float h = m_meshSize.y * 0.5f;

		// Vertex order is top-left, top-right, bottom-left, bottom-right. A size of (2,1) puts the
		// corners at x ±1 and y ±0.5.
		Vector3[] vertices =
		{
			new Vector3(-w, h),
			new Vector3( w, h),
			new Vector3(-w,-h),
			new Vector3( w,-h),
		};
		
		m_mesh.vertices = vertices;
	}

	private void SetMeshUV()
	{
		m_meshUVLT = m_uvLT;
		m_meshUVRB = m_uvRB;

		// UVs follow the same vertex order. The defaults (0,1) and (1,0) map the whole texture
		// upright.
		Vector2[] uv =
		{
			new Vector2(m_meshUVLT.x, m_meshUVLT.y),
			new Vector2(m_meshUVRB.x, m_meshUVLT.y),
			new Vector2(m_meshUVLT.x, m_meshUVRB.y),
			new Vector2(m_meshUVRB.x, m_meshUVRB.y),
		};
		
		m_mesh.uv = uv;
	}

	private void SetMeshColor()
	{
		m_meshColor = m_color;

		Color[] colors =
		{
			m_meshColor,
			m_meshColor,
			m_meshColor,
			m_meshColor,
		};
		
		m_mesh.colors = colors;
	}

	private void CreateMesh()
	{
		if( m_mesh != null ){ m_mesh.Clear(); }
		m_mesh = new Mesh();

		// Vertices go in before triangles, because Unity rejects triangle indices past the vertex
		// count.
		SetMeshSize();
		SetMeshUV();
		SetMeshColor();

		// Triangles 0-1-3 and 0-3-2 wind clockwise as seen from negative z, which is the side
		// Unity renders.
		m_mesh.triangles = new int[]{0, 1, 3, 0, 3, 2};

		MeshFilter filter = gameObject.GetComponent<MeshFilter>();
		if( filter == null ){ filter = gameObject.AddComponent<MeshFilter>(); }
		filter.mesh = m_mesh;

		MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
		if( renderer == null ){ renderer = gameObject.AddComponent<MeshRenderer>(); }
		renderer.material = m_material;
	}
}
