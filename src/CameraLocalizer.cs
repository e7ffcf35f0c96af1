/*
 * Switches a camera's background between two inspector colors, picked by the language Define
 * reports. The Camera is fetched in Start, so UpdateColor and SetBackColor need Start to have run
 * first.
 */
using UnityEngine;

/// <summary>
/// Cameraクラスの言語バージョン管理用
/// </summary>
public class CameraLocalizer : MonoBehaviour
{
	#region CASH
	private Camera m_Camera;
	#endregion

	[SerializeField] private Color m_JapaneseColor;
	[SerializeField] private Color m_EnglishColor;


	// Use this for initialization
	void Start()
	{
		m_Camera = GetComponent<Camera>();
	}



	public void UpdateColor()
	{
		m_Camera.backgroundColor = Define.IsEnglishLanguage() ? m_EnglishColor : m_JapaneseColor;
	}

	public void SetBackColor( Color _col ) => m_Camera.backgroundColor = _col;
}
