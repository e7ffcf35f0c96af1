/*
 * Saves a List<T> under one PlayerPrefs key as a single string and reads it back. Each element
 * becomes text and is followed by ';', with any '\' or ';' inside it prefixed by '\'. Reading
 * walks the string, undoes the escapes, and converts each finished element back to T.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs にリストを1つの文字列として保存・読み込みする
/// 形式 : 要素ごとに文字列にして末尾に ';' を付けて連結（要素内の '\' と ';' は '\' でエスケープ）
/// DateTime はラウンドトリップ形式 ("o")、それ以外はインバリアントカルチャで文字列にする
/// </summary>
public static class PlayerPrefsUtility
{
	/// <summary>要素の終端文字</summary>
	private const char TERMINATOR = ';';
	/// <summary>エスケープ文字</summary>
	private const char ESCAPE = '\\';

	/// <summary>
	/// リストを保存する（PlayerPrefs.Save まで行う）
	/// </summary>
	/// <param name="_key">キー</param>
	/// <param name="_list">保存するリスト（null は空として保存）</param>
	public static void SaveList<T>(string _key, List<T> _list)
	{
		// Example: ["a;b", "c"] is stored as a\;b;c; and an empty or null list is stored as an
		// empty string.
		StringBuilder sb = new StringBuilder();
		if (_list != null)
		{
			for (int i = 0; i < _list.Count; i++)
			{
				string value = ConvertToString(_list[i]);
				for (int j = 0; j < value.Length; j++)
				{
					if (value[j] == ESCAPE || value[j] == TERMINATOR)
					{
						sb.Append(ESCAPE);
					}
					sb.Append(value[j]);
				}
				sb.Append(TERMINATOR);
			}
		}
		PlayerPrefs.SetString(_key, sb.ToString());
		// Written to disk on every call, not only on quit.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// リストを読み込む（保存されていなければ空のリスト）
	/// </summary>
	/// <param name="_key">キー</param>
	public static List<T> LoadList<T>(string _key)
	{
		List<T> list = new List<T>();
		// An unknown key gives an empty list. A stored empty string also gives an empty list,
		// because no terminator is found.
		if (!PlayerPrefs.HasKey(_key))
		{
			return list;
		}

		string data = PlayerPrefs.GetString(_key, "");
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < data.Length; i++)
		{
			char c = data[i];
			// A '\' at the very end has nothing to escape and is added as a plain character.
			if (c == ESCAPE && i + 1 < data.Length)
			{
				// エスケープされた文字はそのまま
				i++;
				sb.Append(data[i]);
			}
			else if (c == TERMINATOR)
			{
				list.Add(ConvertFromString<T>(sb.ToString()));
				// Characters after the last ';' never reach list.Add, so only terminated elements
				// are returned.
				sb.Length = 0;
			}
			else
			{
				sb.Append(c);
			}
		}
		return list;
	}

	/// <summary>
	/// 要素を文字列にする
	/// </summary>
	private static string ConvertToString<T>(T _value)
	{
		if (_value == null)
		{
			// A null element is stored as an empty string, so a null string comes back as "".
			return "";
		}
		if (_value is DateTime)
		{
			return ((DateTime)(object)_value).ToString("o", CultureInfo.InvariantCulture);
		}
		return Convert.ToString(_value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// 文字列を要素に戻す
	/// </summary>
	private static T ConvertFromString<T>(string _str)
	{
		Type type = typeof(T);
		if (type == typeof(string))
		{
			return (T)(object)_str;
		}
		if (type == typeof(DateTime))
		{
			// RoundtripKind keeps the Kind written by the "o" format, so UTC and local times come
			// back as they were saved.
			return (T)(object)DateTime.Parse(_str, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		}
		// Other types go through Convert.ChangeType with the invariant culture, which throws when
		// the text does not fit the type.
		return (T)Convert.ChangeType(_str, type, CultureInfo.InvariantCulture);
	}
}
