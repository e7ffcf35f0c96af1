using UnityEngine;
/// <summary>
/// スタート関数でただ表示できないだけのGameObject表示クラス
/// </summary>
public class GameObjectController : MonoBehaviour
{

	public bool mStartVisibleFlg;

	// Start is called before the first frame update
	void Start()
	{
		// Applied in Start, so the object stays active through its own Awake and OnEnable.
		gameObject.SetActive( mStartVisibleFlg );
	}

	// Update is called once per frame
	void Update()
	{

	}
}
