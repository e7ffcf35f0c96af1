/// <summary>
/// 文字の拡張メソッド（名前入力の文字数判定用）
/// </summary>
public static class StringExtension
{
	/// <summary>
	/// 半角カタカナの範囲（｡ U+FF61 〜 ﾟ U+FF9F）
	/// </summary>
	private const char HALF_KATAKANA_FIRST = '\uFF61';
	private const char HALF_KATAKANA_LAST = '\uFF9F';

	/// <summary>
	/// 全角（Shift_JIS で2バイト）の文字か
	/// 半角英数記号（ASCII）と半角カタカナ以外は全角とみなす
	/// </summary>
	public static bool IsChar2Byte(this char _c)
	{
		if (_c <= '\u007F')
		{
			return false;
		}
		return !_c.IsCharHalfKatakana();
	}

	/// <summary>
	/// 半角カタカナ（句読点・濁点を含む）か
	/// </summary>
	public static bool IsCharHalfKatakana(this char _c)
	{
		return _c >= HALF_KATAKANA_FIRST && _c <= HALF_KATAKANA_LAST;
	}
}
