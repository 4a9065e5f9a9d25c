/*
 * Defines waypoint nodes linked in up to four directions, and a Player that moves a target and an
 * optional camera along the curved segments between them. Each node's Start caches, for every
 * linked direction, two control points built from both ends' tangent settings, plus a segment
 * length. Player.MoveStart picks a neighbour, then Update is called repeatedly with a step length.
 * Update advances along the segment and reports poses through TargetHandler and CameraHandler. On
 * arrival it stops at a Stay node, chains on through a Relay node, or runs staged straight
 * sections between two Ladder nodes, carrying any overshoot so motion stays continuous.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_PathNode")]
public class BCR_TPS_PathNode : MonoBehaviour
{
	/// <summary>
	/// Decides what Player.OnMoveEnd does on arrival. Stay ends the move and Relay continues in the
	/// same direction. Ladder also continues, and when the next node is also Ladder the segment
	/// runs as straight staged sections instead of a curve.
	/// </summary>
	public enum NodeType
	{
		Stay,	// 留下点
		Relay,	// 中继点
		Ladder,	// 梯子
	}
	public NodeType m_nodeType;
	/// <summary>
	/// Marks this node as an end point for camera interpolation; FindCameraEndNode walks past nodes
	/// without it.
	/// </summary>
	public bool m_isCameraEnable;
	/// <summary>
	/// Euler angles turned into the camera pivot rotation that CameraHandler receives and that is
	/// slerped between camera end nodes.
	/// </summary>
	public Vector3 m_cameraRotation = Vector3.zero;
	/// <summary>
	/// Neighbour per direction, indexed by (int)MoveDirection; a null entry means no movement that
	/// way. The length of 4 must match MoveDirection.Max, since Start and every lookup index into
	/// it directly.
	/// </summary>
	public BCR_TPS_PathNode[] m_nodeArray = new BCR_TPS_PathNode[4];
	/// <summary>
	/// Values double as indices into m_nodeArray, m_tangentFactorArray and the static tables below,
	/// so their order must not change; Max is only the loop bound.
	/// </summary>
	public enum MoveDirection
	{
		Forward = 0,
		Back,
		Right,
		Left,
		//--- 以下、必要最小数用 ---
		Max,
	}

	/// <summary>
	/// Opposite of each direction in enum order, Forward with Back and Right with Left. Used to
	/// reach the previous node and to choose the neighbour's tangent setting for the far end of a
	/// segment.
	/// </summary>
	private static readonly MoveDirection[] InverseMoveDirection = {
		MoveDirection.Back,
		MoveDirection.Forward,
		MoveDirection.Left,
		MoveDirection.Right,
	};

	/// <summary>
	/// Forward and Right count as positive; for Back and Left, CalcMoveSpeedBias flips the progress
	/// rate so the speed bias is read as if moving the positive way.
	/// </summary>
	private static readonly bool[] PositiveMoveDirection = {
		true,	// Forward
		false,	// Back
		true,	// Right
		false,	// Left
	};

	/// <summary>
	/// Read only by Player.IsHorizontalMove, where Right and Left count as horizontal.
	/// </summary>
	private static readonly bool[] HorizontalMoveDirection = {
		false,	// Forward
		false,	// Back
		true,	// Right
		true,	// Left
	};

	/// <summary>
	/// Fixed world axes used as the base tangent direction for Spline segments, regardless of where
	/// the neighbour actually lies.
	/// </summary>
	private static readonly Vector3[] TangentVectorArray = {
		Vector3.forward,
		Vector3.back,
		Vector3.right,
		Vector3.left,
	};

	public enum TangentType
	{
		Linear,	// 線形
		Spline,	// スプライン
	}

	/// <summary>
	/// Per-direction curve setting. tangentType picks the CalcTangent branch, and angle, in
	/// degrees, rotates the fixed axis for Spline only; Linear ignores angle.
	/// </summary>
	[System.Serializable]
	public class TangentFactor
	{
		public TangentType tangentType;
		public float angle;
	};

	/// <summary>
	/// One factor per direction, indexed like m_nodeArray. CalcInOutTangent reads this node's entry
	/// for the outgoing end and the neighbour's inverse entry for the incoming end.
	/// </summary>
	public TangentFactor[] m_tangentFactorArray = {
		new TangentFactor(),
		new TangentFactor(),
		new TangentFactor(),
		new TangentFactor(),
	};

	/// <summary>
	/// Speed multiplier used by Right/Left segments. Player.Move blends it with the other end's
	/// value, taking the interpolation mode from the end that the segment leaves going Right.
	/// </summary>
	public float m_speedBias = 1.0f;
	public BCR_TPS_Tween.Interpolation m_speedBiasInterpolation = BCR_TPS_Tween.Interpolation.Step;

	/// <summary>
	/// Speed multiplier for Forward/Back segments; the mode comes from the end that the segment
	/// leaves going Forward.
	/// </summary>
	public float m_speedBias2 = 1.0f;
	public BCR_TPS_Tween.Interpolation m_speedBiasInterpolation2 = BCR_TPS_Tween.Interpolation.Step;

	/// <summary>
	/// Camera offset passed to CameraHandler and lerped between camera end nodes.
	/// </summary>
	public Vector3 m_cameraPosition = new Vector3( 0.0f, 1.25f, 0.0f );
	/// <summary>
	/// Euler angles for the camera's own rotation, slerped the same way as m_cameraRotation.
	/// </summary>
	public Vector3 m_cameraRotation2 = new Vector3( 4.0f, 0.0f, 0.0f );
	/// <summary>
	/// Optional; IsCoverEnable reports false while it is null.
	/// </summary>
	public BCR_TPS_Cover m_cover = null;
	public bool m_meleeMode = false;
	public bool m_attackable = false;

	/// <summary>
	/// Cached per direction by Start: the control point next to this node, the one next to the
	/// neighbour, and the length of the polyline through all four points. Entries for unlinked
	/// directions stay zero.
	/// </summary>
	private Vector3[] m_outTangentArray;
	private Vector3[] m_inTangentArray;
	private float[] m_moveDistanceArray;

	public BCR_TPS_PathNode ForwardNode { get{ return m_nodeArray[ (int)MoveDirection.Forward ]; } set{ m_nodeArray[ (int)MoveDirection.Forward ] = value; } }
	public BCR_TPS_PathNode BackNode { get{ return m_nodeArray[ (int)MoveDirection.Back ]; } set{ m_nodeArray[ (int)MoveDirection.Back ] = value; } }
	public BCR_TPS_PathNode RightNode { get{ return m_nodeArray[ (int)MoveDirection.Right ]; } set{ m_nodeArray[ (int)MoveDirection.Right ] = value; } }
	public BCR_TPS_PathNode LeftNode { get{ return m_nodeArray[ (int)MoveDirection.Left ]; } set{ m_nodeArray[ (int)MoveDirection.Left ] = value; } }

	/// <summary>
	/// m_attackable is cleared at startup, whatever the inspector held. Only this node's own caches
	/// are filled, and CalcInOutTangent reads just the neighbour's position and tangent factors, so
	/// the order in which nodes run Start does not matter. Nodes moved afterwards keep their
	/// earlier tangents.
	/// </summary>
	private void Start()
	{
		m_attackable = false;

		m_outTangentArray = new Vector3[ 4 ];
		m_inTangentArray = new Vector3[ 4 ];
		m_moveDistanceArray = new float[ 4 ];

		for( MoveDirection i = MoveDirection.Forward; i < MoveDirection.Max; ++i )
		{
			if( m_nodeArray[ (int)i ] == null )
			{
				continue;
			}

			CalcInOutTangent( this, i, out m_inTangentArray[ (int)i ], out m_outTangentArray[ (int)i ] );

			Vector3 p0 = transform.position;
			Vector3 p1 = m_outTangentArray[ (int)i ];
			Vector3 p2 = m_inTangentArray[ (int)i ];
			Vector3 p3 = m_nodeArray[ (int)i ].transform.position;

			// The length of the control polyline p0->p1->p2->p3 is used as the segment distance.
			// Example: a Linear segment 3 units long gets its control points 1 unit in from each
			// end, so 1+1+1 = 3.
			m_moveDistanceArray[ (int)i ] = ( p3 - p2 ).magnitude + ( p2 - p1 ).magnitude + ( p1 - p0 ).magnitude;
		}
	}

	public Vector3 GetOutTangent( MoveDirection a_moveDirection )
	{
		return m_outTangentArray[ (int)a_moveDirection ];
	}

	public float GetMoveDistance( MoveDirection a_moveDirection )
	{
		return m_moveDistanceArray[ (int)a_moveDirection ];
	}

	/// <summary>
	/// Adds segment lengths in one direction starting from this node, and stops once the next node
	/// is a Stay node or missing, so the result is the distance to the next stop. Example: A
	/// -3-&gt; Relay R -4-&gt; Stay B gives 3+4 = 7 from A. An unlinked direction adds its cached
	/// 0.
	/// </summary>
	public float CalcTotalMoveDistance( MoveDirection a_moveDirection )
	{
		float result = 0.0f;
		BCR_TPS_PathNode node = this;

		do
		{
			result += node.GetMoveDistance( a_moveDirection );
			node = node.m_nodeArray[ (int)a_moveDirection ];
		}
		while( node != null && node.m_nodeType != NodeType.Stay );

		return result;
	}

	/// <summary>
	/// Counts the Stay nodes reached by repeatedly following one direction, excluding this node
	/// itself; the result is 0 when there is no neighbour.
	/// </summary>
	public int CountStayPoint( MoveDirection a_moveDirection )
	{
		int stayPointNum = 0;

		if( m_nodeArray[ (int)a_moveDirection ] != null )
		{
			stayPointNum = m_nodeArray[ (int)a_moveDirection ].CountStayPointSub( a_moveDirection, stayPointNum );
		}

		return stayPointNum;
	}

	public bool IsCoverEnable()
	{
		if( m_cover == null )
		{
			return false;
		}

		return m_cover.IsActive();
	}

	/// <summary>
	/// Recursive step: counts this node if it is Stay, then hands the running total to the next
	/// node in the same direction.
	/// </summary>
	private int CountStayPointSub( MoveDirection a_moveDirection, int a_stayPointNum )
	{
		if ( m_nodeType == NodeType.Stay )
		{
			a_stayPointNum++;
		}

		if( m_nodeArray[ (int)a_moveDirection ] != null )
		{
			a_stayPointNum = m_nodeArray[ (int)a_moveDirection ].CountStayPointSub( a_moveDirection, a_stayPointNum );
		}

		return a_stayPointNum;
	}

	/// <summary>
	/// Returns the first node with m_isCameraEnable set, starting with a_node itself and walking in
	/// one direction; returns null if the chain ends first.
	/// </summary>
	private static BCR_TPS_PathNode FindCameraEndNode( BCR_TPS_PathNode a_node, MoveDirection a_moveDirection )
	{
		if( a_node == null )
		{
			return null;
		}

		if( a_node.m_isCameraEnable )
		{
			return a_node;
		}
		
		return FindCameraEndNode( a_node.m_nodeArray[ (int)a_moveDirection ], a_moveDirection );
	}

	/// <summary>
	/// Receives the moved object's poses from Player. MoveStart triggers OnMoveStart and each
	/// non-ladder Update step triggers OnMove. Arriving at a Stay node triggers OnMoveEnd, and
	/// passing a Relay node triggers OnMove then OnMoveRelay. Ladder segments use
	/// OnLadderMoveStart, OnLadderSection per section, OnLadderSectionMove per step and
	/// OnLadderMoveEnd.
	/// </summary>
	public interface TargetHandler
	{
		// ノード設定
		void OnNodeSet( Transform a_attachNode, Vector3 a_position, Quaternion a_rotation );
		// 移動開始
		void OnMoveStart( Vector3 a_position, Quaternion a_rotation );
		// 移動中
		void OnMove( Vector3 a_position, Quaternion a_rotation );
		// 移動終了
		void OnMoveEnd( Vector3 a_position, Quaternion a_rotation );
		// 移動終了(中継点)
		void OnMoveRelay();
		// 梯子移動開始
		void OnLadderMoveStart( Vector3 a_position, Quaternion a_rotation );
		// 梯子移動区間
		void OnLadderSection( Player.LadderMoveState a_state );
		// 梯子移動中
		void OnLadderSectionMove( Vector3 a_position, float a_progress );
		// 梯子移動終了
		void OnLadderMoveEnd( Vector3 a_position, Quaternion a_rotation );
	}

	/// <summary>
	/// Follows the same flow for the camera. Each call gets a pivot position, a pivot rotation, an
	/// offset and a camera rotation, taken from or blended between nodes' m_cameraRotation,
	/// m_cameraPosition and m_cameraRotation2.
	/// </summary>
	public interface CameraHandler
	{
		// カメラノード設定
		void OnCameraNodeSet( Vector3 a_pivotPosition, Quaternion a_pivotRotation, Vector3 a_offset, Quaternion a_rotation );
		// カメラ移動開始
		void OnCameraMoveStart( Vector3 a_pivotPosition, Quaternion a_pivotRotation, Vector3 a_offset, Quaternion a_rotation );
		// カメラ移動中
		void OnCameraMove( Vector3 a_pivotPosition, Quaternion a_pivotRotation, Vector3 a_offset, Quaternion a_rotation );
		// カメラ移動終了
		void OnCameraMoveEnd( Vector3 a_pivotPosition, Quaternion a_pivotRotation, Vector3 a_offset, Quaternion a_rotation );
		// カメラ梯子移動開始
		void OnCameraLadderMoveStart( Vector3 a_pivotPosition, Quaternion a_pivotRotation, Vector3 a_offset, Quaternion a_rotation );
		// カメラ梯子移動中
		void OnCameraLadderMove( Vector3 a_pivotPosition, Quaternion a_pivotRotation, Vector3 a_offset, Quaternion a_rotation );
		// カメラ梯子移動終了
		void OnCameraLadderMoveEnd( Vector3 a_pivotPosition, Quaternion a_pivotRotation, Vector3 a_offset, Quaternion a_rotation );
	}

	/// <summary>
	/// Builds both control points of the segment from a_self to its neighbour in a_moveDirection.
	/// The out tangent starts at a_self, using a_self's factor and axis for that direction. The in
	/// tangent starts at the neighbour, using the neighbour's factor and axis for the inverse
	/// direction. Called from the neighbour in the inverse direction, when that link points back to
	/// a_self, it yields the same two points swapped, so the segment is one curve both ways.
	/// </summary>
	private static void CalcInOutTangent( BCR_TPS_PathNode a_self, MoveDirection a_moveDirection, out Vector3 a_inTangent, out Vector3 a_outTangent )
	{
		BCR_TPS_PathNode node = a_self.m_nodeArray[ (int)a_moveDirection ];
		TangentFactor tangentFactor = a_self.m_tangentFactorArray[ (int)a_moveDirection ];
		a_outTangent = CalcTangent( a_self.transform.position, node.transform.position, tangentFactor.tangentType, tangentFactor.angle, TangentVectorArray[ (int)a_moveDirection ] );
		MoveDirection moveDirection = InverseMoveDirection[ (int)a_moveDirection ];
		tangentFactor = node.m_tangentFactorArray[ (int)moveDirection ];
		a_inTangent = CalcTangent( node.transform.position, a_self.transform.position, tangentFactor.tangentType, tangentFactor.angle, TangentVectorArray[ (int)moveDirection ] );
	}

	private static void DrawPath( BCR_TPS_PathNode a_from, MoveDirection a_moveDirection, Color a_color )
	{
		BCR_TPS_PathNode to = a_from.m_nodeArray[ (int)a_moveDirection ];

		if( a_from.m_nodeType == NodeType.Ladder && to.m_nodeType == NodeType.Ladder )
		{
			Vector3 fromNode;
			Vector3 toNode;

			if( to.transform.position.y > a_from.transform.position.y )
			{
				fromNode = a_from.transform.position;
				toNode = to.transform.position;
			}
			else
			{
				toNode = a_from.transform.position;
				fromNode = to.transform.position;
			}

			Vector3 p1 = fromNode;
			p1.y = toNode.y - 1.9f;
			Vector3 p2 = fromNode;
			p2.y = toNode.y;
			Gizmos.color = a_color;
			Gizmos.DrawLine( fromNode, p1 );
			Gizmos.DrawLine( p1, p2 );
			Gizmos.DrawLine( p2, toNode );
		}
		else
		{
			int num = (int)( ( to.transform.position - a_from.transform.position ).magnitude / 0.1f ) + 1;
			Vector3 prev = Vector3.zero;
			Vector3 outTangent;
			Vector3 inTangent;
			CalcInOutTangent( a_from, a_moveDirection, out inTangent, out outTangent );
			Gizmos.color = new Color( a_color.r * 0.5f, a_color.g * 0.5f, a_color.b * 0.5f, a_color.a );
			Gizmos.DrawLine( a_from.transform.position, outTangent );
			Gizmos.DrawLine( to.transform.position, inTangent );
			Gizmos.color = a_color;
	
			for( int i = 0; i <= num; ++i )
			{
				float t = (float)i / (float)num;
				if( t > 1.0f )
				{
					t = 1.0f;
				}

				Vector3 pos = BCR_TPS_Utility.CalcBezier( a_from.transform.position, outTangent, inTangent, to.transform.position, t );
	
				if( i > 0 )
				{
					Gizmos.DrawLine( prev, pos );
				}

				prev = pos;
			}
		}
	}

	/// <summary>
	/// Returns a control point one third of the segment length away from a_fromPosition. Linear
	/// points straight at a_toPosition: from (0,0,0) to (3,0,0) it gives (1,0,0). Spline rotates
	/// the fixed a_tangentAxis by a_tangentAngle degrees about an axis perpendicular to the
	/// segment, lying in the vertical plane through it. From (0,0,0) to (0,0,6) with
	/// Vector3.forward and angle 0, Spline gives (0,0,2).
	/// </summary>
	private static Vector3 CalcTangent( Vector3 a_fromPosition, Vector3 a_toPosition, TangentType a_tangentType, float a_tangentAngle, Vector3 a_tangentAxis )
	{
		Vector3 result = a_toPosition - a_fromPosition;
		float len = ( a_toPosition - a_fromPosition ).magnitude / 3.0f;

		switch( a_tangentType )
		{
		case TangentType.Spline:
			{
				Vector3 toDir = ( a_toPosition - a_fromPosition ).normalized;
				Vector3 right = Vector3.Cross( Vector3.up, toDir );
				Vector3 axis = Vector3.Cross( toDir, right );
				result = a_fromPosition + Quaternion.AngleAxis( a_tangentAngle, axis ) * a_tangentAxis * len;
			}
			break;
		default:
			result = a_fromPosition + result.normalized * len;
			break;
		}

		return result;
	}

	/// <summary>
	/// Evaluates the segment curve at a_normalizedTime with a_srcNode's cached control points for
	/// a_moveDirection, so a_srcNode's Start must already have run.
	/// </summary>
	private static Vector3 CalcPosition( BCR_TPS_PathNode a_srcNode, BCR_TPS_PathNode a_dstNode, MoveDirection a_moveDirection, float a_normalizedTime )
	{
		Vector3 tan0 = a_srcNode.m_outTangentArray[ (int)a_moveDirection ];
		Vector3 tan1 = a_srcNode.m_inTangentArray[ (int)a_moveDirection ];
		return BCR_TPS_Utility.CalcBezier( a_srcNode.transform.position, tan0, tan1, a_dstNode.transform.position, a_normalizedTime );
	}

	/// <summary>
	/// Position comes from the cached curve; rotation is a plain lerp between the two node
	/// transforms' rotations at the same parameter.
	/// </summary>
	private static void InterpolatePath( BCR_TPS_PathNode a_startNode, BCR_TPS_PathNode a_endNode, MoveDirection a_moveDirection, float a_time, out Vector3 a_position, out Quaternion a_rotation )
	{
		a_position = CalcPosition( a_startNode, a_endNode, a_moveDirection, a_time );
		a_rotation = Quaternion.Lerp( a_startNode.transform.rotation, a_endNode.transform.rotation, a_time );
	}

	/// <summary>
	/// Blends three camera values between two nodes at a_time: pivot rotation from
	/// m_cameraRotation, offset from m_cameraPosition and camera rotation from m_cameraRotation2.
	/// </summary>
	private static void InterpolateCameraPath( BCR_TPS_PathNode a_startNode, BCR_TPS_PathNode a_endNode, float a_time, out Quaternion a_pivotRotation, out Vector3 a_cameraOffset, out Quaternion a_cameraRotation )
	{
		a_pivotRotation = Quaternion.Slerp( Quaternion.Euler( a_startNode.m_cameraRotation ), Quaternion.Euler( a_endNode.m_cameraRotation ), a_time );
		a_cameraOffset = Vector3.Lerp( a_startNode.m_cameraPosition, a_endNode.m_cameraPosition, a_time );
		a_cameraRotation = Quaternion.Slerp( Quaternion.Euler( a_startNode.m_cameraRotation2 ), Quaternion.Euler( a_endNode.m_cameraRotation2 ), a_time );
	}

	/// <summary>
	/// Moves one target between nodes; it is not a component, so its owner drives it. Set a start
	/// with SetCurrentNode, begin with MoveStart or a MoveX helper, then call Update each step with
	/// the distance to cover. Both handlers may be null and are checked before every call.
	/// </summary>
	public class Player
	{
		/// <summary>
		/// Divisor that turns the distance covered in an UpLoop or DownLoop section into the
		/// progress value passed to OnLadderSectionMove.
		/// </summary>
		private const float LadderLoopAnimOffsetY = 1.0117f;

		/// <summary>
		/// Going up, UpLoop rises at the lower node's x/z to 1.9 below the top, UpOut1 finishes the
		/// rise and UpOut2 moves across to the top node. Going down, DownIn1 moves across at the
		/// top height, DownIn2 drops 1.9 and DownLoop descends to the bottom node. UpStart and
		/// DownStart only set up the first section.
		/// </summary>
		public enum LadderMoveState
		{
			UpStart,
			UpLoop,
			UpOut1,
			UpOut2,
			DownStart,
			DownIn1,
			DownIn2,
			DownLoop,
		}

		private TargetHandler m_targetHandler;
		private CameraHandler m_cameraHandler;

		/// <summary>
		/// When set, CalcApplyGravityPosition replaces the height of positions with a measured
		/// ground height.
		/// </summary>
		private bool m_isGravityEnable = false;

		private BCR_TPS_PathNode m_destinationNode;
		private BCR_TPS_PathNode m_currentNode;
		private float m_distance;		// 移動距離
		/// <summary>
		/// Distance from the node where MoveStart ran to the next stop; GetTotalMoveRate divides by
		/// it.
		/// </summary>
		private float m_totalDistance;	// トータル移動距離
		/// <summary>
		/// Distance covered on the current segment. It may start above 0 when carried over from a
		/// relay, and ladder sections add to it as well.
		/// </summary>
		private float m_moveValue;		// 移動距離
		/// <summary>
		/// Speed multipliers at the two ends of the segment and the mode used to blend them, all
		/// set by Move.
		/// </summary>
		private float m_fromSpeedBias;	// 移動速度補正
		private float m_toSpeedBias;	// 移動速度補正
		private BCR_TPS_Tween.Interpolation m_speedBiasInterpolation;	// 移動速度補正補間
		private MoveDirection m_moveDirection;
		private bool m_isPause;

		// 梯子
		private LadderMoveState m_ladderMoveState;
		/// <summary>
		/// Ends of the current straight ladder section, lerped by m_subMoveValue / m_subDistance.
		/// </summary>
		private Vector3 m_ladderMoveStart;
		private Vector3 m_ladderMoveEnd;
		/// <summary>
		/// Distance into the current ladder section and that section's length; any overshoot past
		/// m_subDistance carries into the next section.
		/// </summary>
		private float m_subMoveValue;	// 移動距離
		private float m_subDistance;	// 移動距離


		public Player( TargetHandler a_targetHandler )
		{
			Init( a_targetHandler, null );
		}

		public Player( TargetHandler a_targetHandler, CameraHandler a_cameraHandler )
		{
			Init( a_targetHandler, a_cameraHandler );
		}

		public void SetGravityEnable( bool a_isEnable )
		{
			m_isGravityEnable = a_isEnable;
		}

		/// <summary>
		/// With gravity on, raises y by 1 and replaces it with the height
		/// BCR_TPS_Manager.Instance.MeasureGroundHeight returns for that raised point; otherwise
		/// a_pos comes back unchanged.
		/// </summary>
		public Vector3 CalcApplyGravityPosition( Vector3 a_pos )
		{
			Vector3 result = a_pos;

			if( m_isGravityEnable )
			{
				result.y++;
				result.y = BCR_TPS_Manager.Instance.MeasureGroundHeight( result );
			}

			return result;
		}
	
		private void Init( TargetHandler a_targetHandler, CameraHandler a_cameraHandler )
		{
			m_targetHandler = a_targetHandler;
			m_cameraHandler = a_cameraHandler;
			m_destinationNode = null;
			m_currentNode = null;
			m_distance = 1.0f;
			m_moveValue = 0.0f;
			m_moveDirection = MoveDirection.Forward;
		}

		/// <summary>
		/// Places the target on a_node and cancels any move by clearing the destination. The node's
		/// parent transform is passed as the attach node, and the camera gets the node's own
		/// settings with no blending.
		/// </summary>
		public void SetCurrentNode( BCR_TPS_PathNode a_node )
		{
			m_currentNode = a_node;
			m_destinationNode = null;
	
			if( m_targetHandler != null )
			{
				m_targetHandler.OnNodeSet( a_node.transform.parent, CalcApplyGravityPosition( a_node.transform.position ), a_node.transform.rotation );
			}

			if( m_cameraHandler != null )
			{
				m_cameraHandler.OnCameraNodeSet( a_node.transform.position, Quaternion.Euler( a_node.m_cameraRotation ), a_node.m_cameraPosition, Quaternion.Euler( a_node.m_cameraRotation2 ) );
			}
		}
	
		public BCR_TPS_PathNode GetCurrentNode()
		{
			return m_currentNode;
		}
	
		public BCR_TPS_PathNode GetDestinationNode()
		{
			return m_destinationNode;
		}

		public MoveDirection GetMoveDirection()
		{
			return m_moveDirection;
		}
	
		public bool IsMoving()
		{
			return m_destinationNode != null;
		}
	
		/// <summary>
		/// Ladder handling applies only when both ends of the current segment are Ladder nodes.
		/// </summary>
		public bool IsLadderMoving()
		{
			if( IsMoving() && m_currentNode.m_nodeType == NodeType.Ladder && m_destinationNode.m_nodeType == NodeType.Ladder )
			{
				return true;
			}

			return false;
		}
	
		public bool IsPositiveMove()
		{
			return BCR_TPS_PathNode.PositiveMoveDirection[ (int)m_moveDirection ];
		}
	
		public bool IsHorizontalMove()
		{
			return BCR_TPS_PathNode.HorizontalMoveDirection[ (int)m_moveDirection ];
		}

		public BCR_TPS_PathNode GetNextNode()
		{
			return m_currentNode.m_nodeArray[ (int)m_moveDirection ];
		}
	
		/// <summary>
		/// Returns the neighbour of m_currentNode opposite the travel direction.
		/// </summary>
		public BCR_TPS_PathNode GetPrevNode()
		{
			return m_currentNode.m_nodeArray[ (int)BCR_TPS_PathNode.InverseMoveDirection[ (int)m_moveDirection ] ];
		}
	
		/// <summary>
		/// Gives the distance left to the next stop: what remains of the current segment, plus
		/// everything from the destination onward when it is not a Stay node. Example: on A -3-&gt;
		/// R -4-&gt; B with 1.5 covered, the result is 4 + 1.5 = 5.5.
		/// </summary>
		public float GetRemainingTotalDistance()
		{
			float result = 0.0f;

			if( m_destinationNode != null )
			{
				if( m_destinationNode.m_nodeType != NodeType.Stay )
				{
					result = m_destinationNode.CalcTotalMoveDistance( m_moveDirection );
				}

				result += Mathf.Max( m_distance - m_moveValue, 0.0f );
			}

			return result;
		}

		/// <summary>
		/// Returns m_moveValue over m_distance, or 0 when not moving.
		/// </summary>
		public float GetMoveRate()
		{
			if( m_destinationNode != null )
			{
				return m_moveValue / m_distance;
			}

			return 0.0f;
		}
	
		/// <summary>
		/// Returns 1 minus the remaining share of m_totalDistance; with a total of 7 and 5.5
		/// remaining this is about 0.21.
		/// </summary>
		public float GetTotalMoveRate()
		{
			if( m_destinationNode != null && m_totalDistance > 0.0f )
			{
				return 1.0f - GetRemainingTotalDistance() / m_totalDistance;
			}

			return 0.0f;
		}

		/// <summary>
		/// The rate is flipped for Back and Left, and Move swapped the end values for those
		/// directions, so a given spot gets the same multiplier whichever way it is crossed.
		/// Example: with biases 1 at A and 2 at B, going A-&gt;B at rate 0.25 and B-&gt;A at rate
		/// 0.75 both blend at 0.25.
		/// </summary>
		private float CalcMoveSpeedBias()
		{
			float rate = GetMoveRate();

			if( !BCR_TPS_PathNode.PositiveMoveDirection[ (int)m_moveDirection ] )
			{
				rate = 1.0f - rate;
			}

			return BCR_TPS_Tween.Interpolate( m_fromSpeedBias, m_toSpeedBias, rate, m_speedBiasInterpolation );
		}
	
		/// <summary>
		/// Does nothing while paused or idle. a_moveSpeed is the distance to add on this call,
		/// scaled by the speed bias at the current progress. Ladder segments go through the section
		/// state machine instead of the curve.
		/// </summary>
		public void Update( float a_moveSpeed )
		{
			if( m_isPause )
			{
				return;
			}

			if( m_destinationNode == null )
			{
				return;
			}
			
			a_moveSpeed *= CalcMoveSpeedBias();

			if( IsLadderMoving() )
			{
				UpdateLadderMove( a_moveSpeed );
			}
			else
			{
				m_moveValue += a_moveSpeed;
		
				// Strictly greater: landing exactly on m_distance still produces an OnMove at t =
				// 1, and arrival happens on the next call.
				if( m_moveValue > m_distance )
				{
					// 移動終了
					OnMoveEnd();
				}
				else
				{
					OnMove();
				}
			}
		}
		/// <summary>
		/// Sends the curve pose at the current rate. The camera blends between the nearest
		/// camera-enabled node at or behind the segment start and the nearest at or beyond the
		/// destination, using this segment's rate. Without both, the camera gets a zero offset and
		/// identity rotations.
		/// </summary>
		private void OnMove()
		{
			float t = GetMoveRate();

			Vector3 position;
			Quaternion rotation;
			InterpolatePath( m_currentNode, m_destinationNode, m_moveDirection, t, out position, out rotation );
			
			if( m_targetHandler != null )
			{
				position = CalcApplyGravityPosition( position );
				m_targetHandler.OnMove( position, rotation );
			}

			if( m_cameraHandler != null )
			{
				Vector3 offset = Vector3.zero;
				Quaternion rotation2 = Quaternion.identity;
				Quaternion pivotRotation = Quaternion.identity;

				BCR_TPS_PathNode from = FindCameraEndNode( m_currentNode, InverseMoveDirection[ (int)m_moveDirection ] );
				BCR_TPS_PathNode to = FindCameraEndNode( m_destinationNode, m_moveDirection );

				if( from != null && to != null )
				{
					InterpolateCameraPath( from, to, t, out pivotRotation, out offset, out rotation2 );
				}

				m_cameraHandler.OnCameraMove( position, pivotRotation, offset, rotation2 );
			}
		}
	
		/// <summary>
		/// Arrives at the destination and keeps the overshoot, so a Relay or Ladder node starts the
		/// next segment that far in. Example: distance 3 and m_moveValue 3.2 start the next segment
		/// at 0.2.
		/// </summary>
		private void OnMoveEnd()
		{
			float overDistance = m_moveValue - m_distance;

			m_currentNode = m_destinationNode;
			m_destinationNode = null;
			m_moveValue = 0.0f;

			switch( m_currentNode.m_nodeType )
			{
			case NodeType.Stay:
				// 滞留・通過
				if( m_targetHandler != null )
				{
					m_targetHandler.OnMoveEnd( CalcApplyGravityPosition( m_currentNode.transform.position ), m_currentNode.transform.rotation );
				}

				if( m_cameraHandler != null )
				{
					m_cameraHandler.OnCameraMoveEnd( m_currentNode.transform.position, Quaternion.Euler( m_currentNode.m_cameraRotation ), m_currentNode.m_cameraPosition, Quaternion.Euler( m_currentNode.m_cameraRotation2 ) );
				}
				break;
			case NodeType.Relay:
				// Continues in the same direction at once and emits the new position within this
				// same call, before OnMoveRelay.
				Move( m_moveDirection, overDistance );
				OnMove();

				if( m_targetHandler != null )
				{
					m_targetHandler.OnMoveRelay();
				}
				break;
			case NodeType.Ladder:
				Move( m_moveDirection, overDistance );
				OnMove();

				// The ladder state for the next segment is chosen here because Move does not set
				// it; it goes upward when the new destination is higher.
				if( m_destinationNode.transform.position.y > m_currentNode.transform.position.y )
				{
					m_ladderMoveState = LadderMoveState.UpStart;
				}
				else
				{
					m_ladderMoveState = LadderMoveState.DownStart;
				}
				break;
			}
		}

		/// <summary>
		/// Runs one step of the ladder state machine. The Start states only notify and begin the
		/// first section, covering no distance on that call. Each later state advances its section,
		/// and once it ends, starts the next one from the previous end with the overshoot carried.
		/// </summary>
		private void UpdateLadderMove( float a_moveSpeed )
		{
			switch( m_ladderMoveState )
			{
			case LadderMoveState.UpStart:
				if( m_targetHandler != null )
				{
					m_targetHandler.OnLadderMoveStart( m_currentNode.transform.position, m_currentNode.transform.rotation );
				}

				m_ladderMoveState = LadderMoveState.UpLoop;
				Vector3 ladderStart = m_currentNode.transform.position;
				Vector3 ladderEnd1 = ladderStart;
				// The first climb section runs straight up from the lower node to 1.9 below the
				// upper node's height.
				ladderEnd1.y = m_destinationNode.transform.position.y - 1.9f;
				StartLadderSectionMove( ladderStart, ladderEnd1, 0.0f );
				break;
			case LadderMoveState.UpLoop:
				if( !UpdateLadderSectionMove( a_moveSpeed ) )
				{
					m_ladderMoveState = LadderMoveState.UpOut1;
					Vector3 ladderEnd = m_ladderMoveEnd;
					ladderEnd.y = m_destinationNode.transform.position.y;
					NextLadderSectionMove( ladderEnd );
				}
				break;
			case LadderMoveState.UpOut1:
				if( !UpdateLadderSectionMove( a_moveSpeed ) )
				{
					m_ladderMoveState = LadderMoveState.UpOut2;
					NextLadderSectionMove( m_destinationNode.transform.position );
				}
				break;
			case LadderMoveState.UpOut2:
				if( !UpdateLadderSectionMove( a_moveSpeed ) )
				{
					// Arrival at the top: notify, then continue in the same direction with no
					// carry. If there is no further link, Move returns false and the player stays
					// idle.
					m_currentNode = m_destinationNode;
					m_destinationNode = null;

					if( m_targetHandler != null )
					{
						m_targetHandler.OnLadderMoveEnd( m_currentNode.transform.position, m_currentNode.transform.rotation );
					}

					if( m_cameraHandler != null )
					{
						m_cameraHandler.OnCameraLadderMoveEnd( m_currentNode.transform.position, Quaternion.Euler( m_currentNode.m_cameraRotation ), m_currentNode.m_cameraPosition, Quaternion.Euler( m_currentNode.m_cameraRotation2 ) );
					}

					Move( m_moveDirection, 0.0f );
				}
				break;
			case LadderMoveState.DownStart:
				if( m_targetHandler != null )
				{
					m_targetHandler.OnLadderMoveStart( m_currentNode.transform.position, m_currentNode.transform.rotation );
				}

				m_ladderMoveState = LadderMoveState.DownIn1;
				Vector3 ladderStart2 = m_currentNode.transform.position;
				Vector3 ladderEnd2 = m_destinationNode.transform.position;
				// Going down starts by moving across, at the top node's height, to above the lower
				// node.
				ladderEnd2.y = m_currentNode.transform.position.y;
				StartLadderSectionMove( ladderStart2, ladderEnd2, 0.0f );
				break;
			case LadderMoveState.DownIn1:
				if( !UpdateLadderSectionMove( a_moveSpeed ) )
				{
					m_ladderMoveState = LadderMoveState.DownIn2;
					Vector3 ladderEnd = m_ladderMoveEnd;
					ladderEnd.y -= 1.9f;
					NextLadderSectionMove( ladderEnd );
				}
				break;
			case LadderMoveState.DownIn2:
				if( !UpdateLadderSectionMove( a_moveSpeed ) )
				{
					m_ladderMoveState = LadderMoveState.DownLoop;
					NextLadderSectionMove( m_destinationNode.transform.position );
				}
				break;
			case LadderMoveState.DownLoop:
				if( !UpdateLadderSectionMove( a_moveSpeed ) )
				{
					m_currentNode = m_destinationNode;
					m_destinationNode = null;

					if( m_targetHandler != null )
					{
						m_targetHandler.OnLadderMoveEnd( m_currentNode.transform.position, m_currentNode.transform.rotation );
					}

					if( m_cameraHandler != null )
					{
						m_cameraHandler.OnCameraLadderMoveEnd( m_currentNode.transform.position, Quaternion.Euler( m_currentNode.m_cameraRotation ), m_currentNode.m_cameraPosition, Quaternion.Euler( m_currentNode.m_cameraRotation2 ) );
					}

					Move( m_moveDirection, 0.0f );
				}
				break;
			}
		}

		/// <summary>
		/// Begins a straight section from a_from to a_to with a_startDistance already covered. It
		/// tells TargetHandler which state now runs and emits the first position at once.
		/// </summary>
		private void StartLadderSectionMove( Vector3 a_from, Vector3 a_to, float a_startDistance )
		{
			m_ladderMoveStart = a_from;
			m_ladderMoveEnd = a_to;

			m_subMoveValue = a_startDistance;
			m_subDistance = ( m_ladderMoveEnd - m_ladderMoveStart ).magnitude;

			if( m_targetHandler != null )
			{
				m_targetHandler.OnLadderSection( m_ladderMoveState );
			}

			TriggerLadderSectionMoveEvent();
		}

		/// <summary>
		/// Chains from the current section's end; with m_subDistance 2 and m_subMoveValue 2.3, the
		/// next section starts 0.3 in.
		/// </summary>
		private void NextLadderSectionMove( Vector3 a_to )
		{
			StartLadderSectionMove( m_ladderMoveEnd, a_to, m_subMoveValue - m_subDistance );
		}

		/// <summary>
		/// Adds the step to both the segment and section totals. Returns true and emits a position
		/// while still inside the section; returns false once its end is reached or passed, leaving
		/// the overshoot in m_subMoveValue.
		/// </summary>
		private bool UpdateLadderSectionMove( float a_moveSpeed )
		{
			m_moveValue += a_moveSpeed;
			m_subMoveValue += a_moveSpeed;

			if( m_subMoveValue < m_subDistance )
			{
				TriggerLadderSectionMoveEvent();
				return true;
			}

			return false;
		}

		/// <summary>
		/// The position is a lerp along the section. Loop sections report distance divided by
		/// LadderLoopAnimOffsetY as progress, other sections the 0 to 1 fraction. The camera blends
		/// by height between the segment's nodes: start y 0, end y 4 and position y 1 give 0.25.
		/// </summary>
		private void TriggerLadderSectionMoveEvent()
		{
			float t = m_subMoveValue / m_subDistance;
			Vector3 pos = Vector3.Lerp( m_ladderMoveStart, m_ladderMoveEnd, t );

			if( m_targetHandler != null )
			{
				float animProgress = t;

				switch( m_ladderMoveState )
				{
				case LadderMoveState.UpLoop:
				case LadderMoveState.DownLoop:
					animProgress = m_subMoveValue / LadderLoopAnimOffsetY;
					break;
				}

				m_targetHandler.OnLadderSectionMove( pos, animProgress );
			}

			if( m_cameraHandler != null )
			{
				float rate = ( pos.y - m_currentNode.transform.position.y ) / ( m_destinationNode.transform.position.y - m_currentNode.transform.position.y );

				Vector3 offset;
				Quaternion rotation;
				Quaternion pivotRotation;
				InterpolateCameraPath( m_currentNode, m_destinationNode, rate, out pivotRotation, out offset, out rotation );
	
				m_cameraHandler.OnCameraLadderMove( pos, pivotRotation, offset, rotation );
			}
		}

		public bool MoveForward()
		{
			return MoveForward( 0.0f );
		}
	
		public bool MoveForward( float a_startTime )
		{
			return MoveStart( MoveDirection.Forward, a_startTime );
		}
	
		public bool MoveBack()
		{
			return MoveBack( 0.0f );
		}
	
		public bool MoveBack( float a_startTime )
		{
			return MoveStart( MoveDirection.Back, a_startTime );
		}
	
		public bool MoveRight()
		{
			return MoveRight( 0.0f );
		}
	
		public bool MoveRight( float a_startTime )
		{
			return MoveStart( MoveDirection.Right, a_startTime );
		}
	
		public bool MoveLeft()
		{
			return MoveLeft( 0.0f );
		}
	
		public bool MoveLeft( float a_startTime )
		{
			return MoveStart( MoveDirection.Left, a_startTime );
		}
	
		/// <summary>
		/// Returns false and changes nothing if there is no neighbour that way. Otherwise it
		/// unpauses, sets the ladder state for ladder segments, fixes m_totalDistance to the next
		/// stop and emits OnMoveStart at a_startDistance in.
		/// </summary>
		public bool MoveStart( MoveDirection a_moveDirection, float a_startDistance )
		{
			if( !Move( a_moveDirection, a_startDistance ) )
			{
				return false;
			}

			Pause( false );

			if( IsLadderMoving() )
			{
				m_ladderMoveState = m_destinationNode.transform.position.y > m_currentNode.transform.position.y ? LadderMoveState.UpStart : LadderMoveState.DownStart;
			}

			m_totalDistance = m_currentNode.CalcTotalMoveDistance( a_moveDirection );

			TriggerStartEvent();

			return true;
		}
	
		public void MoveNext()
		{
			MoveStart( m_moveDirection, 0.0f );
		}
	
		/// <summary>
		/// Gives the direction in which the next segment leaves the current node, taken from the
		/// cached out-tangent point.
		/// </summary>
		public Vector3 GetNextMoveVector()
		{
			return m_currentNode.GetOutTangent( m_moveDirection ) - m_currentNode.transform.position;
		}
		
		public void MovePrev()
		{
			MoveStart( BCR_TPS_PathNode.InverseMoveDirection[ (int)m_moveDirection ], 0.0f );
		}

		/// <summary>
		/// Turns around mid-segment: the old destination becomes the start, its neighbour in the
		/// new direction becomes the destination, and the covered distance is mirrored, so 2 of 5
		/// becomes 3. It needs an active move because it reads the destination's links. m_distance
		/// and the speed bias stay as they were.
		/// </summary>
		public void Reverse()
		{
			m_moveDirection = BCR_TPS_PathNode.InverseMoveDirection[ (int)m_moveDirection ];
			m_currentNode = m_destinationNode;
			m_destinationNode = m_currentNode.m_nodeArray[ (int)m_moveDirection ];
			m_moveValue = m_distance - m_moveValue;
		}

		/// <summary>
		/// Sets up one segment without notifying anyone, and returns false with state untouched
		/// when the link is missing. Forward/Back read m_speedBias2 and Right/Left read
		/// m_speedBias. For Back and Left the ends are swapped, so the from value belongs to the
		/// node the segment leaves going Forward or Right.
		/// </summary>
		private bool Move( MoveDirection a_moveDirection, float a_startDistance )
		{
			if ( m_currentNode.m_nodeArray[ (int)a_moveDirection ] == null )
			{
				return false;
			}

			m_moveDirection = a_moveDirection;
			m_destinationNode = m_currentNode.m_nodeArray[ (int)a_moveDirection ];
			m_distance = m_currentNode.GetMoveDistance( a_moveDirection );
			m_moveValue = a_startDistance;

			switch( m_moveDirection )
			{
			case MoveDirection.Forward:
				m_speedBiasInterpolation = m_currentNode.m_speedBiasInterpolation2;
				m_fromSpeedBias = m_currentNode.m_speedBias2;
				m_toSpeedBias = m_destinationNode.m_speedBias2;
				break;
			case MoveDirection.Right:
				m_speedBiasInterpolation = m_currentNode.m_speedBiasInterpolation;
				m_fromSpeedBias = m_currentNode.m_speedBias;
				m_toSpeedBias = m_destinationNode.m_speedBias;
				break;
			case MoveDirection.Back:
				m_speedBiasInterpolation = m_destinationNode.m_speedBiasInterpolation2;
				m_fromSpeedBias = m_destinationNode.m_speedBias2;
				m_toSpeedBias = m_currentNode.m_speedBias2;
				break;
			case MoveDirection.Left:
				m_speedBiasInterpolation = m_destinationNode.m_speedBiasInterpolation;
				m_fromSpeedBias = m_destinationNode.m_speedBias;
				m_toSpeedBias = m_currentNode.m_speedBias;
				break;
			}

			return true;
		}
	
		/// <summary>
		/// Emits the starting pose at m_moveValue / m_distance, which is the carried start
		/// distance, to both handlers.
		/// </summary>
		private void TriggerStartEvent()
		{
			float t = m_moveValue / m_distance;

			Vector3 position;
			Quaternion rotation;
			InterpolatePath( m_currentNode, m_destinationNode, m_moveDirection, t, out position, out rotation );

			if( m_targetHandler != null )
			{
				position = CalcApplyGravityPosition( position );
				m_targetHandler.OnMoveStart( position, rotation );
			}

			if( m_cameraHandler != null )
			{
				Vector3 offset;
				Quaternion rotation2;
				Quaternion pivotRotation;
				InterpolateCameraPath( m_currentNode, m_destinationNode, t, out pivotRotation, out offset, out rotation2 );
	
				m_cameraHandler.OnCameraMoveStart( position, pivotRotation, offset, rotation2 );
			}
		}

		public BCR_TPS_PathNode.MoveDirection GetLastMoveDirection()
		{
			return m_moveDirection;
		}

		public void Pause( bool a_isPause )
		{
			m_isPause = a_isPause;
		}

		public bool IsPause()
		{
			return m_isPause;
		}

		/// <summary>
		/// Checks whether a move is possible: false when there is no current node or no link in
		/// that direction.
		/// </summary>
		public bool CanMoveDirection( MoveDirection a_moveDirection )
		{
			if( m_currentNode == null )
			{
				return false;
			}

			if ( m_currentNode.m_nodeArray[ (int)a_moveDirection ] == null )
			{
				return false;
			}

			return true;
		}
	}
}
