using UnityEngine;

/// <summary>
/// 全シーン共通のカメラ管理
/// </summary>
public class GlobalCameraManager : SingletonCustom<GlobalCameraManager>
{
	/// <summary>
	/// メインカメラ（UI を映す共通カメラ）
	/// </summary>
	[SerializeField, Header("メインカメラ")]
	private Camera mainCamera = null;

	/// <summary>
	/// 画面設計時の横幅（タッチ座標はこの幅に換算して扱う）
	/// </summary>
	[SerializeField, Header("ネイティブ解像度の横幅")]
	private float nativeWidth = 750f;

	/// <summary>
	/// メインカメラを取得
	/// </summary>
	public Camera GetMainCamera()
	{
		return mainCamera;
	}

	/// <summary>
	/// メインカメラに付いているコンポーネントを取得
	/// </summary>
	public T GetMainCamera<T>() where T : Component
	{
		return mainCamera.GetComponent<T>();
	}

	/// <summary>
	/// ネイティブ解像度の横幅を取得
	/// </summary>
	public float GetNativeWidth()
	{
		return nativeWidth;
	}
}
