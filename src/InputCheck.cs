/*
 * Strips listed substrings from a player-name InputField. Check runs every entry of delWord
 * through string.Replace in list order, deleting each occurrence. Start records the field's
 * initial text in defaultText.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>プレイヤー名の不正入力チェック</summary>
public class InputCheck : MonoBehaviour
{
    /// <summary>コメントテキストのデフォルトメッセージ</summary>
    string defaultText;

    /// <summary>コメントテキスト</summary>
    [SerializeField]
    InputField text;

    /// <summary>初期化</summary>
    void Start()
    {
        defaultText = text.text;
    }

    /// <summary>
    /// Whitespace entries come first, so newlines, tabs and half-width spaces are removed before
    /// the word entries are matched; matching is exact and case-sensitive, so "BAKA" is not caught
    /// by "baka".
    /// </summary>
    private string[] delWord =
    {
        "\n", "\t",
        " ",
        "エッチ", "陰毛", "いんもう", "まんこ", "ま○こ", "まんk", "マソコ", "オメコ", "ヴァギナ", "クリトリス", "ちんこ", "ちんk", "ちんちん", "チンポ", "ペニス", "penis", "きんたま",
        "肉棒", "勃起", "ボッキ", "精子", "射精", "ザーメン", "●～", "○～", "セックス", "SEX", "S○X", "体位", "淫乱", "アナル", "anus",
        "おっぱい", "oppai", "おっぱお", "巨乳", "きょにゅう", "きょにゅー", "貧乳", "ひんにゅう", "ひんにゅー", "谷間", "たにま", "何カップ", "なにカップ", "手ブラ", "てブラ", "パンティ", "ノーパン", "乳首", "ちくび",
        "自慰", "オナニ", "オナ二", "オナヌ", "マスターベーション", "しこって", "しこしこ", "脱げ", "ぬげ", "脱いで", "ぬいで", "脱ごう", "ぬごう", "喘いで", "あえいで",
        "クンニ", "フェラ", "まんぐり", "パイズリ", "風俗", "ふうぞく", "ふーぞく", "ソープ", "デリヘル", "ヘルス", "姦", "包茎", "ほうけい", "童貞", "どうてい", "どうてー", "どーてー", "どーてい",
        "性器", "処女", "やりまん", "乱交", "バイブ", "ローター", "パイパン", "中出し", "中田氏", "スカトロ", "糞", "うんこ", "パコパコ", "ぱいぱい", "ノーブラ", "手コキ", "手マン", "潮吹",
        "きもい", "きめえ", "変態", "馬鹿", "ばーか", "baka", "fuck", "f*ck", "ファック", "不細工", "ぶさいく", "ブス", "かす", "基地外", "気違い", "くたばれ", "潰せ", "bitch", "ビッチ",
        "死す", "死な", "死ぬ", "しぬ", "死ね", "氏ね", "死ん", "殺さ", "殺し", "殺す", "ころす", "ころせ", "殺そ", "乞食", "大麻", "麻薬", "レイプ", "犯し"
    };
    /// <summary>チェック</summary>
    public void Check()
    {
        foreach (var word in delWord)
        {
            // Because removals run in sequence, deleting one entry can join its neighbours into a
            // match for a later entry but not for an earlier one; the field is reassigned on every
            // pass, even when nothing changed.
            text.text = text.text.Replace(word, "");
        }
    }
}
