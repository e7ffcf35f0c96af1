/*
 * Builds a flat mesh and MeshCollider from the vertexPos outline, optionally mirroring X and Y
 * first, and draws the outline as a gizmo. Create runs from Awake when isCreateOnAwake is set, or
 * when called directly, and gives one new Mesh to both the MeshFilter and the collider.
 * PosRotation2D is a separate static helper that rotates a point about a center.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多角形codeからの自動生成
/// 参考：最も簡単なトライアングレーションの実装方法
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class PolygonCollider3d : MonoBehaviour {

	[SerializeField]
	public List<Vector3> vertexPos;

	private Vector3[] vertexPosTemp;
	private Mesh mesh;
	private MeshFilter meshFilter;
	private MeshCollider meshCollider;
	private int[] triangles;
	/// <summary>
	/// Static scratch vector shared by every instance; PosRotation2D fills all three components and
	/// returns a copy of it.
	/// </summary>
	private static Vector3 calcVec3;
	private Transform parent;

	public enum AXIS {
		X,
		Y,
		Z
	}

	public bool isCreateOnAwake = false;

	void Awake() {

		if ( isCreateOnAwake ) {
			Create();
		}

	}

	public void Create(bool _reverseX = false, bool _reverseY = false) {

		// Fewer than three points can't make a triangle, so the error is logged and any earlier
		// mesh and collider stay.
		if ( vertexPos.Count < 3 ) {
			Debug.LogError( "There is not enough number of vertices." );
			return;
		}

		parent = transform.parent;

		if ( mesh != null ) {
			// Destroying the previous mesh before replacing it keeps repeated Create calls from
			// leaving meshes behind.
			Destroy( mesh );
		}
		mesh = new Mesh();
		mesh.name = "Polygon Collider";

		//反転
		vertexPosTemp = new Vector3[vertexPos.Count];
		for ( int i = 0; i < vertexPos.Count; i++ ) {
			vertexPosTemp[i].x = vertexPos[i].x * ( _reverseX ? -1 : 1 );
			vertexPosTemp[i].y = vertexPos[i].y * ( _reverseY ? -1 : 1 );
			vertexPosTemp[i].z = vertexPos[i].z;
			// The mirrored point is written back into vertexPos, so each call flips the stored
			// outline again: Create(true) twice on (2,1,0) gives (-2,1,0), then (2,1,0).
			vertexPos[i] = vertexPosTemp[i];
		}

		Triangulator tr = new Triangulator( vertexPosTemp, Vector3.zero );

		mesh.vertices = vertexPosTemp;
		mesh.triangles = tr.Triangulate();
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();

		meshFilter = GetComponent<MeshFilter>();
		meshFilter.sharedMesh = mesh;
		// The MeshCollider is added once and reused on later calls.
		if ( meshCollider == null ) {
			meshCollider = gameObject.AddComponent<MeshCollider>();
		}
		meshCollider.sharedMesh = mesh;

		transform.parent = parent;

	}

	void OnDrawGizmos() {
		if ( vertexPos != null ) {
			Gizmos.color = Color.red;
			if ( vertexPos.Count >= 2 ) {
				for ( int i = 0; i < vertexPos.Count; i++ ) {
					// The modulo joins the last point back to the first, which closes the loop;
					// points are converted from local to world space.
					Gizmos.DrawLine( transform.TransformPoint( vertexPos[i] ), transform.TransformPoint( vertexPos[( i + 1 ) % vertexPos.Count] ) );
				}

			}
		}
	}

	/// <summary>
	/// 参考：2次元の座標を回転させる
	/// </summary>
	/// 引数: 点、中心座標、回転角度、回転軸
	public static Vector3 PosRotation2D(Vector3 _pos, Vector3 _center, float _rot, AXIS _axis) {

		// Each case negates one in-plane coordinate, rotates, then negates back, so for Z, x' =
		// dx·cos + dy·sin + cx and y' = −dx·sin + dy·cos + cy; (1,0,0) about zero by 90 gives
		// about (0,-1,0).
		switch ( _axis ) {
			case AXIS.X:
				_pos.y = -_pos.y;
				_center.y = -_center.y;
				calcVec3.z = ( _pos.z - _center.z ) * Mathf.Cos( _rot * Mathf.Deg2Rad ) - ( _pos.y - _center.y ) * Mathf.Sin( _rot * Mathf.Deg2Rad ) + _center.z; //thisPosのx軸を回転
				calcVec3.y = -1f * ( ( _pos.z - _center.z ) * Mathf.Sin( _rot * Mathf.Deg2Rad ) + ( _pos.y - _center.y ) * Mathf.Cos( _rot * Mathf.Deg2Rad ) + _center.y );	//thisPosのy軸を回転
				calcVec3.x = _pos.x; //thisPosのx座標は固定なのでそのまま代入
				break;

			case AXIS.Y:
				_pos.z = -_pos.z;
				_center.z = -_center.z;
				calcVec3.x = ( _pos.x - _center.x ) * Mathf.Cos( _rot * Mathf.Deg2Rad ) - ( _pos.z - _center.z ) * Mathf.Sin( _rot * Mathf.Deg2Rad ) + _center.x; //thisPosのz軸を回転
				calcVec3.z = -1f * ( ( _pos.x - _center.x ) * Mathf.Sin( _rot * Mathf.Deg2Rad ) + ( _pos.z - _center.z ) * Mathf.Cos( _rot * Mathf.Deg2Rad ) + _center.z );	//thisPosのx軸を回転
				calcVec3.y = _pos.y; //thisPosのy座標は固定なのでそのまま代入
				break;

			case AXIS.Z:
				_pos.y = -_pos.y;
				_center.y = -_center.y;
				calcVec3.x = ( _pos.x - _center.x ) * Mathf.Cos( _rot * Mathf.Deg2Rad ) - ( _pos.y - _center.y ) * Mathf.Sin( _rot * Mathf.Deg2Rad ) + _center.x; //thisPosのz軸を回転
				calcVec3.y = -1f * ( ( _pos.x - _center.x ) * Mathf.Sin( _rot * Mathf.Deg2Rad ) + ( _pos.y - _center.y ) * Mathf.Cos( _rot * Mathf.Deg2Rad ) + _center.y );	//thisPosのx軸を回転
				calcVec3.z = _pos.z; //thisPosのz座標は固定なのでそのまま代入
				break;
		}

		

		return calcVec3;

	}

}
