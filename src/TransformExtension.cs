using UnityEngine;

/// <summary>
/// Transform の拡張メソッド
/// 座標・回転・スケールのベクトルをコピーし、指定した成分だけ変えて書き戻す
/// </summary>
public static class TransformExtension
{
	//--------------------------------------
	// ワールド座標
	//--------------------------------------

	/// <summary>
	/// ワールド座標を設定する
	/// </summary>
	public static void SetPosition(this Transform _transform, float _x, float _y, float _z)
	{
		Vector3 vec = _transform.position;
		vec.x = _x;
		vec.y = _y;
		vec.z = _z;
		_transform.position = vec;
	}

	/// <summary>
	/// ワールド座標の X を設定する
	/// </summary>
	public static void SetPositionX(this Transform _transform, float _x)
	{
		Vector3 vec = _transform.position;
		vec.x = _x;
		_transform.position = vec;
	}

	/// <summary>
	/// ワールド座標の Y を設定する
	/// </summary>
	public static void SetPositionY(this Transform _transform, float _y)
	{
		Vector3 vec = _transform.position;
		vec.y = _y;
		_transform.position = vec;
	}

	/// <summary>
	/// ワールド座標の Z を設定する
	/// </summary>
	public static void SetPositionZ(this Transform _transform, float _z)
	{
		Vector3 vec = _transform.position;
		vec.z = _z;
		_transform.position = vec;
	}

	/// <summary>
	/// ワールド座標の Y に加算する
	/// </summary>
	public static void AddPositionY(this Transform _transform, float _y)
	{
		Vector3 vec = _transform.position;
		vec.y += _y;
		_transform.position = vec;
	}

	/// <summary>
	/// ワールド座標の Z に加算する
	/// </summary>
	public static void AddPositionZ(this Transform _transform, float _z)
	{
		Vector3 vec = _transform.position;
		vec.z += _z;
		_transform.position = vec;
	}

	//--------------------------------------
	// ローカル座標
	//--------------------------------------

	/// <summary>
	/// ローカル座標を設定する
	/// </summary>
	public static void SetLocalPosition(this Transform _transform, float _x, float _y, float _z)
	{
		Vector3 vec = _transform.localPosition;
		vec.x = _x;
		vec.y = _y;
		vec.z = _z;
		_transform.localPosition = vec;
	}

	/// <summary>
	/// ローカル座標の X を設定する
	/// </summary>
	public static void SetLocalPositionX(this Transform _transform, float _x)
	{
		Vector3 vec = _transform.localPosition;
		vec.x = _x;
		_transform.localPosition = vec;
	}

	/// <summary>
	/// ローカル座標の Y を設定する
	/// </summary>
	public static void SetLocalPositionY(this Transform _transform, float _y)
	{
		Vector3 vec = _transform.localPosition;
		vec.y = _y;
		_transform.localPosition = vec;
	}

	/// <summary>
	/// ローカル座標の Z を設定する
	/// </summary>
	public static void SetLocalPositionZ(this Transform _transform, float _z)
	{
		Vector3 vec = _transform.localPosition;
		vec.z = _z;
		_transform.localPosition = vec;
	}

	/// <summary>
	/// ローカル座標の X に加算する
	/// </summary>
	public static void AddLocalPositionX(this Transform _transform, float _x)
	{
		Vector3 vec = _transform.localPosition;
		vec.x += _x;
		_transform.localPosition = vec;
	}

	/// <summary>
	/// ローカル座標の Y に加算する
	/// </summary>
	public static void AddLocalPositionY(this Transform _transform, float _y)
	{
		Vector3 vec = _transform.localPosition;
		vec.y += _y;
		_transform.localPosition = vec;
	}

	//--------------------------------------
	// ワールド回転（オイラー角）
	//--------------------------------------

	/// <summary>
	/// ワールド回転（オイラー角）を設定する
	/// </summary>
	public static void SetEulerAngles(this Transform _transform, float _x, float _y, float _z)
	{
		Vector3 vec = _transform.eulerAngles;
		vec.x = _x;
		vec.y = _y;
		vec.z = _z;
		_transform.eulerAngles = vec;
	}

	/// <summary>
	/// ワールド回転（オイラー角）の Y を設定する
	/// </summary>
	public static void SetEulerAnglesY(this Transform _transform, float _y)
	{
		Vector3 vec = _transform.eulerAngles;
		vec.y = _y;
		_transform.eulerAngles = vec;
	}

	//--------------------------------------
	// ローカル回転（オイラー角）
	//--------------------------------------

	/// <summary>
	/// ローカル回転（オイラー角）を設定する
	/// </summary>
	public static void SetLocalEulerAngles(this Transform _transform, float _x, float _y, float _z)
	{
		Vector3 vec = _transform.localEulerAngles;
		vec.x = _x;
		vec.y = _y;
		vec.z = _z;
		_transform.localEulerAngles = vec;
	}

	/// <summary>
	/// ローカル回転（オイラー角）の X を設定する
	/// </summary>
	public static void SetLocalEulerAnglesX(this Transform _transform, float _x)
	{
		Vector3 vec = _transform.localEulerAngles;
		vec.x = _x;
		_transform.localEulerAngles = vec;
	}

	/// <summary>
	/// ローカル回転（オイラー角）の Y を設定する
	/// </summary>
	public static void SetLocalEulerAnglesY(this Transform _transform, float _y)
	{
		Vector3 vec = _transform.localEulerAngles;
		vec.y = _y;
		_transform.localEulerAngles = vec;
	}

	/// <summary>
	/// ローカル回転（オイラー角）の Z を設定する
	/// </summary>
	public static void SetLocalEulerAnglesZ(this Transform _transform, float _z)
	{
		Vector3 vec = _transform.localEulerAngles;
		vec.z = _z;
		_transform.localEulerAngles = vec;
	}

	/// <summary>
	/// ローカル回転（オイラー角）の Y に加算する
	/// </summary>
	public static void AddLocalEulerAnglesY(this Transform _transform, float _y)
	{
		Vector3 vec = _transform.localEulerAngles;
		vec.y += _y;
		_transform.localEulerAngles = vec;
	}

	/// <summary>
	/// ローカル回転（オイラー角）の Z に加算する
	/// </summary>
	public static void AddLocalEulerAnglesZ(this Transform _transform, float _z)
	{
		Vector3 vec = _transform.localEulerAngles;
		vec.z += _z;
		_transform.localEulerAngles = vec;
	}

	//--------------------------------------
	// ローカルスケール
	//--------------------------------------

	/// <summary>
	/// ローカルスケールを設定する
	/// </summary>
	public static void SetLocalScale(this Transform _transform, float _x, float _y, float _z)
	{
		Vector3 vec = _transform.localScale;
		vec.x = _x;
		vec.y = _y;
		vec.z = _z;
		_transform.localScale = vec;
	}

	/// <summary>
	/// ローカルスケールの X と Y を設定する（Z はそのまま）
	/// </summary>
	public static void SetLocalScale(this Transform _transform, float _x, float _y)
	{
		Vector3 vec = _transform.localScale;
		vec.x = _x;
		vec.y = _y;
		_transform.localScale = vec;
	}

	/// <summary>
	/// ローカルスケールの X を設定する
	/// </summary>
	public static void SetLocalScaleX(this Transform _transform, float _x)
	{
		Vector3 vec = _transform.localScale;
		vec.x = _x;
		_transform.localScale = vec;
	}

	/// <summary>
	/// ローカルスケールの Y を設定する
	/// </summary>
	public static void SetLocalScaleY(this Transform _transform, float _y)
	{
		Vector3 vec = _transform.localScale;
		vec.y = _y;
		_transform.localScale = vec;
	}

	/// <summary>
	/// ローカルスケールの Z を設定する
	/// </summary>
	public static void SetLocalScaleZ(this Transform _transform, float _z)
	{
		Vector3 vec = _transform.localScale;
		vec.z = _z;
		_transform.localScale = vec;
	}
}
