/*
 * Holds a static table of region display names, each paired with a field key string. Callers index
 * it by row, then by the NAME or FIELD column constant. The MonoBehaviour adds no behaviour of its
 * own.
 */
using UnityEngine;

public class NetworkFieldList : MonoBehaviour
{
	/// <summary>
	/// These are the column indices into AddressList. AddressList[i, NAME] gives the display name
	/// and AddressList[i, FIELD] the key; for example, AddressList[0, FIELD] is "address_hokkaido".
	/// </summary>
	public static int NAME		= 0;
	public static int FIELD		= 1;

    /// <summary>
    /// The 47 rows are grouped by area comments, and row position is the index callers use, so
    /// inserting a row shifts every later index. The array is a writable public static, so any
    /// assignment changes lookups everywhere.
    /// </summary>
    public static string[,] AddressList = {
		// 北  海道・東北
		{ "北海道", "address_hokkaido" }, { "青森", "address_aomori" }, { "岩手", "address_iwate" }, { "宮城", "address_miyagi" }, { "秋田", "address_akita" }, { "山形", "address_yamagata" }, { "福島", "address_fukushima" },

		// 関  東
		{ "茨城", "address_ibaraki" }, { "栃木", "address_tochigi" }, { "群馬", "address_gunma" }, { "埼玉", "address_saitama" }, { "千葉", "address_chiba" }, { "東京", "address_tokyo" }, { "神奈川", "address_kanagawa" },

		// 中  部
		{ "新潟", "address_niigata" }, { "富山", "address_toyama" }, { "石川", "address_ishikawa" }, { "福井", "address_fukui" }, { "山梨", "address_yamanashi" }, { "長野", "address_nagano" }, { "岐阜", "address_gifu" }, { "静岡", "address_shizuoka" }, { "愛知", "address_aichi" },

		// 近 畿・東海
		{ "三重", "address_mie" }, { "滋賀", "address_shiga" }, { "京都", "address_kyoto" }, { "大阪", "address_osaka" }, { "兵庫", "address_hyogo" }, { "奈良", "address_nara" }, { "和歌山", "address_wakayama" },

		// 中国・四国
		{ "鳥取", "address_tottori" }, { "島根", "address_shimane" }, { "岡山", "address_okayama" }, { "広島", "address_hiroshima" }, { "山口", "address_yamaguchi" }, { "徳島", "address_tokushima" }, { "香川", "address_kagawa" }, { "愛媛", "address_ehime" }, { "高知", "address_kochi" },

		// 九  州・沖縄
		{ "福岡", "address_fukuoka" }, { "佐賀", "address_saga" }, { "長崎", "address_nagasaki" }, { "熊本", "address_kumamoto" }, { "大分", "address_oita" }, { "宮崎", "address_miyazaki" }, { "鹿児島", "address_kagoshima" }, { "沖縄", "address_okinawa" },
    };
}
