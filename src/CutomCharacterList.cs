/*
 * Tests input against customFont, the serialized string of usable characters: a single char by
 * direct search, or a whole string scanned element by element for the first usable one.
 */
using UnityEngine;
using System;
using System.Globalization;

public class CutomCharacterList : SingletonCustom<CutomCharacterList>
{
    //--------------------------
	//変数宣言
    //--------------------------
	[SerializeField, Header("使用文字")]string customFont;	//オリジナルで使われている文字列

	//--------------------------
	//文字列の文字要素情報
	StringInfo textInfo;

	//--------------------------
	//指定文字を使用できるか判定
	public bool CheckCanUseCharacter( char _char )
    {
		//使用文字に含まれているならtrueを返却
        if(customFont.IndexOf(_char) >= 0)
        {
            return true;
        }

		return false;
    }

	//--------------------------
	//指定文字列の中で最初に使える文字の位置を返却
	public int CheckCanUseCharacter( string _str )
    {
		//サロゲートペアを考慮して一文字ずつ取り出せるように
        textInfo = new StringInfo(_str);

		//前から順に判定していく
        for (int i = 0; i < textInfo.LengthInTextElements; i++)
        {
			//使用文字に含まれている場合
            if (customFont.IndexOf( textInfo.SubstringByTextElements(i, 1) ) >= 0)
            {
                // The index counts text elements, not chars, so a surrogate pair earlier in the
                // string makes the char offset larger than this value.
                return i;
            }
        }
        // Also returned for an empty string.
        return -1;
    }

	
}
