/// <summary>
/// 選手の能力値（チームステータス・強化アイテムの上昇値に使う）
/// </summary>
[System.Serializable]
public struct StatusType
{
	/// <summary>スピード</summary>
	public int speed;
	/// <summary>テクニック（カーソル速度に効く）</summary>
	public int technique;
	/// <summary>加速</summary>
	public int accel;
	/// <summary>スタミナ</summary>
	public int stamina;
}
