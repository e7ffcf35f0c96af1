using System;
using UnityEngine;

/// <summary>
/// 計算用の共有ワークと計算関数
/// mCalc～ は一時計算用の使い回し変数（毎フレームの new を避けるため）。
/// 値を保持する用途には使わないこと
/// </summary>
public static class CalcManager
{
	/// <summary>
	/// 回転軸
	/// </summary>
	public enum AXIS
	{
		X,
		Y,
		Z,
	}

	/// <summary>計算用 Vector3</summary>
	public static Vector3 mCalcVector3;
	/// <summary>計算用 Vector2</summary>
	public static Vector2 mCalcVector2;
	/// <summary>計算用 float</summary>
	public static float mCalcFloat;
	/// <summary>計算用 int</summary>
	public static int mCalcInt;
	/// <summary>ゼロベクトル（読み取り専用）</summary>
	public static readonly Vector3 mVector3Zero = new Vector3(0.0f, 0.0f, 0.0f);

	/// <summary>
	/// 2点間の距離
	/// </summary>
	public static float Length(Vector3 _a, Vector3 _b)
	{
		return (_a - _b).magnitude;
	}

	/// <summary>
	/// ベクトルの向きを、指定した軸まわりの回転角にする
	/// Y : Euler(0, 角度, 0) で Z+ がベクトルの向きになる角度（Z+ が 0、X+ が 90）
	/// X : Euler(角度, 0, 0) で Z+ がベクトルの向きになる角度（Y- が 90）
	/// Z : Euler(0, 0, 角度) で X+ がベクトルの向きになる角度（Y+ が 90）
	/// 軸に垂直な面での長さが 0 のときは向きが決まらないので NaN を返す
	/// </summary>
	/// <param name="_vec">向き</param>
	/// <param name="_axis">回転軸</param>
	/// <param name="_isDegree">true で度（-180～180）、false でラジアン</param>
	public static float Rot(Vector3 _vec, AXIS _axis, bool _isDegree)
	{
		double rad;
		switch (_axis)
		{
			case AXIS.X:
				if (_vec.y == 0.0f && _vec.z == 0.0f) return float.NaN;
				rad = Math.Atan2(-_vec.y, _vec.z);
				break;
			case AXIS.Z:
				if (_vec.x == 0.0f && _vec.y == 0.0f) return float.NaN;
				rad = Math.Atan2(_vec.y, _vec.x);
				break;
			default:
				if (_vec.x == 0.0f && _vec.z == 0.0f) return float.NaN;
				rad = Math.Atan2(_vec.x, _vec.z);
				break;
		}
		return _isDegree ? (float)(rad * 180.0 / Math.PI) : (float)rad;
	}

	/// <summary>
	/// 確率判定
	/// </summary>
	/// <param name="_per">当たる確率（％、100 以上で必ず当たり、0 以下で必ず外れ）</param>
	public static bool IsPerCheck(float _per)
	{
		if (_per >= 100.0f) return true;
		if (_per <= 0.0f) return false;
		return UnityEngine.Random.Range(0.0f, 100.0f) < _per;
	}

	/// <summary>
	/// 値が範囲内か
	/// </summary>
	/// <param name="_value">値</param>
	/// <param name="_min">最小</param>
	/// <param name="_max">最大</param>
	/// <param name="_isEqual">true で最小・最大ちょうども範囲内（_min &lt;= _value &lt;= _max）、false で含めない（_min &lt; _value &lt; _max）</param>
	public static bool CheckRange(int _value, int _min, int _max, bool _isEqual)
	{
		if (_isEqual)
		{
			return _value >= _min && _value <= _max;
		}
		return _value > _min && _value < _max;
	}

	/// <summary>
	/// カメラから指定距離の面に映る範囲の大きさ（x : 幅、y : 高さ）
	/// </summary>
	/// <param name="_fov">垂直方向の視野角（度）</param>
	/// <param name="_aspect">アスペクト比（幅 / 高さ）</param>
	/// <param name="_dist">カメラからの距離</param>
	public static Vector2 CalcCameraViewSize(float _fov, float _aspect, float _dist)
	{
		float height = 2.0f * _dist * (float)Math.Tan(_fov * 0.5f * Math.PI / 180.0);
		return new Vector2(height * _aspect, height);
	}
}
