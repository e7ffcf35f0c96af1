using UnityEngine;

/// <summary>
/// よく使う色
/// </summary>
public static class ColorPalet
{
	/// <summary>白</summary>
	public static readonly Color white = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	/// <summary>黒</summary>
	public static readonly Color black = new Color(0.0f, 0.0f, 0.0f, 1.0f);
	/// <summary>灰色（押せない状態の表示などに使う）</summary>
	public static readonly Color gray = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	/// <summary>赤</summary>
	public static readonly Color red = new Color(1.0f, 0.0f, 0.0f, 1.0f);
	/// <summary>緑</summary>
	public static readonly Color green = new Color(0.0f, 1.0f, 0.0f, 1.0f);
	/// <summary>青</summary>
	public static readonly Color blue = new Color(0.0f, 0.0f, 1.0f, 1.0f);
	/// <summary>水色</summary>
	public static readonly Color cyan = new Color(0.0f, 1.0f, 1.0f, 1.0f);
	/// <summary>紫（マゼンタ）</summary>
	public static readonly Color magenta = new Color(1.0f, 0.0f, 1.0f, 1.0f);
	/// <summary>黄</summary>
	public static readonly Color yellow = new Color(1.0f, 1.0f, 0.0f, 1.0f);
	/// <summary>オレンジ</summary>
	public static readonly Color orange = new Color(1.0f, 0.5f, 0.0f, 1.0f);
}
