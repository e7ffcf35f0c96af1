using UnityEngine;

/// <summary>
/// アプリ共通の定数
/// </summary>
public static class Define
{
	/// <summary>
	/// アプリ名（英語）。レビュー依頼文の中に入る
	/// </summary>
	public const string APP_NAME_EN = "this game";
	/// <summary>
	/// アプリ名（日本語）。レビュー依頼文の中に入る
	/// </summary>
	public const string APP_NAME_JP = "このゲーム";

	/// <summary>
	/// 英語表示用テクスチャ名の接尾辞（元のスプライト名の後ろに付ける）
	/// </summary>
	public const string TEXTURE_ENGLISH_NAME = "_english";

	/// <summary>
	/// ストアページ（Android）。シェア文の末尾にも付ける
	/// </summary>
	public const string URL_ANDROID_STORE = "https://play.google.com/store/apps/details?id=com.example.swimming";
	/// <summary>
	/// ストアページ（iOS）
	/// </summary>
	public const string URL_IOS_STORE = "https://apps.apple.com/app/id0000000000";

	/// <summary>
	/// シェア文の書き出し（この後に追加文とストアURLが続く）
	/// </summary>
	public const string SHARE_TEXT = "水泳ゲームをプレイ中！" + "\n";

	/// <summary>
	/// 英語表示にするか（端末の言語が日本語以外なら英語）
	/// </summary>
	public static bool IsEnglishLanguage()
	{
		return Application.systemLanguage != SystemLanguage.Japanese;
	}
}
