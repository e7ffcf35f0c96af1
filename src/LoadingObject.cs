/*
 * Each time the object is enabled, it picks one of five loading sprites at random with fixed
 * weights.
 */
using UnityEngine;

public class LoadingObject : MonoBehaviour {

	// ランダム
	private int[] CREATE_PERCENT = new int[]{
		70, 80, 85, 88, 100
	}; // 合計

	[SerializeField]
	private tk2dSpriteController mSprite;
	
	int mCreateRand;

	// Use this for initialization
	void Start () {
		
	}

	void OnEnable() {
		// ランダムに決める
		mCreateRand = Random.Range( 0, 100 );
		Debug.Log( "mCreateRand = " + mCreateRand );
		for ( int i = 0; i < CREATE_PERCENT.Length; i++ ) {
			// Range gives 0 to 99 and the first threshold not below it wins; e.g. 75 picks index
			// 1, 0 to 70 picks 0, and 89 to 99 picks 4.
			if ( mCreateRand <= CREATE_PERCENT[i] ) {
				Debug.Log( "Create No = " + i );
				mSprite.TextureName = "loading_obj_" + i;
				break;
			}
		}
	}
}
