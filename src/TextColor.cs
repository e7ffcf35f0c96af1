using UnityEngine;

/// <summary>
/// ３Dテキストの描画用クラス
/// </summary>
public class TextColor : MonoBehaviour
{

	public Color mColor;

	// Start is called before the first frame update
	void Awake()
	{
		// Reading .material gives this renderer its own material instance, so other objects keep
		// their colour.
		gameObject.GetComponent<Renderer>().material.color = mColor;
	}
}
