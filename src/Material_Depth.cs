/*
 * Shifts the render queue of every material on this object's Renderer by a serialized offset when
 * the object wakes.
 */
using UnityEngine;

/// <summary>
/// マテリアルレンダーキュー
/// </summary>
public class Material_Depth : MonoBehaviour {
    // レンダーキュー
    [SerializeField]
    private int DEPTH;	// 増加値

	// レンダーキュー
	[SerializeField]
	private int RENDER_QUEUE;


	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake()
    {
		ChangeDepth(DEPTH);

    }

    /// <summary>
    /// ステータス変更
    /// </summary>
    /// <param name="_adjustmentValue"></param>
    public void ChangeDepth(int _adjustmentValue ) {
		DEPTH = _adjustmentValue;

		int length = this.gameObject.GetComponent<Renderer>().materials.Length;



		for (int i = 0; i < length; i++) {
			// The offset is added rather than assigned, so calls accumulate: a queue of 3000 with
			// DEPTH 10 becomes 3010, and a later ChangeDepth(5) makes it 3015.
			this.gameObject.GetComponent<Renderer>().materials[i].renderQueue  += DEPTH;

			// Holds the queue of the last material after the loop.
			RENDER_QUEUE = this.gameObject.GetComponent<Renderer>().materials[i].renderQueue;
		}


	}
}
