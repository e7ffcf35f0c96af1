/*
 * A static lookup table maps each eraser index to the names of its thumbnail images. Each entry
 * pairs an image_change name with an array of one or four image names. Of the 147 entries, 31 have
 * a non-empty image_change and four names; the other 116 have an empty image_change and a single
 * name. Callers index EraserTable by position, so an entry's place in the array is its identity.
 * The Inspector-assigned eraserSprite array sits beside the table, but nothing here ties its
 * length or order to the table's.
 */
using UnityEngine;

public class OnlineEraserSetting : MonoBehaviour
{
	/// <summary>
	/// One table row. It is a value type, so copying a row copies the string reference and the
	/// array reference: the copy and the table share the same image_name array, and changing an
	/// element through either one changes both.
	/// </summary>
	public struct ERASER_SETTING
	{
		/// <summary>
		/// In every row built here this is either an empty string or a name in the same Thumbnail
		/// family as the row's image_name entries. It is empty exactly on the rows that hold a
		/// single name, so code reading it can use the empty string to tell single-image rows from
		/// four-image rows.
		/// </summary>
		public string image_change;

		/// <summary>
		/// Length is one or four in the rows built here. Code that reads a fixed slot such as [3]
		/// without checking Length goes out of range on the single-name rows, for example index 6.
		/// </summary>
		public string[] image_name;

		/// <summary>
		/// Both arguments are stored as given, with no copying or validation. A null image_name is
		/// accepted here, and the failure only shows when a reader dereferences it.
		/// </summary>
		public ERASER_SETTING(string image_change, string[] image_name)
		{
			this.image_change = image_change;
			this.image_name = image_name;
		}
	}

	/// <summary>
	/// Serialized field that is filled in the Inspector per component instance, unlike the static
	/// table, which is shared by every instance.
	/// </summary>
	public Sprite[] eraserSprite;

	/// <summary>
	/// The table is static, so it is built once when the class is first touched, and every
	/// OnlineEraserSetting shares it. It is also public and writable, so a change made through it
	/// is seen everywhere. The declared size 147 must equal the number of initializer rows, or the
	/// C# compiler rejects the file. Adding or removing a row therefore means changing this number
	/// as well. Rows are looked up by position, so inserting a row in the middle shifts the index
	/// of every row after it.
	/// </summary>
	public static ERASER_SETTING[] EraserTable = new ERASER_SETTING[147]
	{
		new ERASER_SETTING("Thumbnail0_c", new string[4] { "Thumbnail0_0", "Thumbnail0_1", "Thumbnail0_2", "Thumbnail0_3" }),
		new ERASER_SETTING("Thumbnail1_c", new string[4] { "Thumbnail1_0", "Thumbnail1_1", "Thumbnail1_2", "Thumbnail1_3" }),
		new ERASER_SETTING("Thumbnail2_c", new string[4] { "Thumbnail2_0", "Thumbnail2_0", "Thumbnail2_0", "Thumbnail2_0" }),
		new ERASER_SETTING("Thumbnail3_c", new string[4] { "Thumbnail3_0", "Thumbnail3_1", "Thumbnail3_2", "Thumbnail3_3" }),
		new ERASER_SETTING("Thumbnail4_c", new string[4] { "Thumbnail4_0", "Thumbnail4_1", "Thumbnail4_2", "Thumbnail4_3" }),
		new ERASER_SETTING("Thumbnail5_c", new string[4] { "Thumbnail5_0", "Thumbnail5_1", "Thumbnail5_2", "Thumbnail5_3" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail6_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail7_0" }),
		new ERASER_SETTING("Thumbnail8_c", new string[4] { "Thumbnail8_0", "Thumbnail8_1", "Thumbnail8_2", "Thumbnail8_3" }),
		new ERASER_SETTING("Thumbnail9_c", new string[4] { "Thumbnail9_0", "Thumbnail9_1", "Thumbnail9_2", "Thumbnail9_3" }),
		new ERASER_SETTING("Thumbnail10_c", new string[4] { "Thumbnail10_0", "Thumbnail10_1", "Thumbnail10_2", "Thumbnail10_3" }),
		new ERASER_SETTING("Thumbnail11_c", new string[4] { "Thumbnail11_0", "Thumbnail11_1", "Thumbnail11_2", "Thumbnail11_3" }),
		new ERASER_SETTING("Thumbnail12_c", new string[4] { "Thumbnail12_0", "Thumbnail12_1", "Thumbnail12_2", "Thumbnail12_3" }),
		new ERASER_SETTING("Thumbnail13_c", new string[4] { "Thumbnail13_0", "Thumbnail13_1", "Thumbnail13_2", "Thumbnail13_3" }),
		new ERASER_SETTING("Thumbnail14_c", new string[4] { "Thumbnail14_0", "Thumbnail14_1", "Thumbnail14_2", "Thumbnail14_3" }),
		new ERASER_SETTING("Thumbnail15_c", new string[4] { "Thumbnail15_0", "Thumbnail15_1", "Thumbnail15_2", "Thumbnail15_3" }),
		new ERASER_SETTING("Thumbnail16_c", new string[4] { "Thumbnail16_0", "Thumbnail16_1", "Thumbnail16_2", "Thumbnail16_3" }),
		new ERASER_SETTING("Thumbnail17_c", new string[4] { "Thumbnail17_0", "Thumbnail17_1", "Thumbnail17_2", "Thumbnail17_3" }),
		new ERASER_SETTING("Thumbnail18_c", new string[4] { "Thumbnail18_0", "Thumbnail18_1", "Thumbnail18_2", "Thumbnail18_3" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail19_0" }),
		new ERASER_SETTING("Thumbnail20_c", new string[4] { "Thumbnail20_0", "Thumbnail20_1", "Thumbnail20_2", "Thumbnail20_3" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail21_0" }),
		new ERASER_SETTING("Thumbnail22_c", new string[4] { "Thumbnail22_0", "Thumbnail22_1", "Thumbnail22_2", "Thumbnail22_3" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail23_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail24_0" }),
		new ERASER_SETTING("Thumbnail25_c", new string[4] { "Thumbnail25_0", "Thumbnail25_1", "Thumbnail25_2", "Thumbnail25_3" }),
		new ERASER_SETTING("Thumbnail26_c", new string[4] { "Thumbnail26_0", "Thumbnail26_1", "Thumbnail26_2", "Thumbnail26_3" }),
		new ERASER_SETTING("Thumbnail27_c", new string[4] { "Thumbnail27_0", "Thumbnail27_1", "Thumbnail27_2", "Thumbnail27_3" }),
		new ERASER_SETTING("Thumbnail28_c", new string[4] { "Thumbnail28_0", "Thumbnail28_1", "Thumbnail28_2", "Thumbnail28_3" }),
		new ERASER_SETTING("Thumbnail29_c", new string[4] { "Thumbnail29_0", "Thumbnail29_1", "Thumbnail29_2", "Thumbnail29_3" }),
		new ERASER_SETTING("Thumbnail30_c", new string[4] { "Thumbnail30_0", "Thumbnail30_1", "Thumbnail30_2", "Thumbnail30_3" }),
		new ERASER_SETTING("Thumbnail31_c", new string[4] { "Thumbnail31_0", "Thumbnail31_1", "Thumbnail31_2", "Thumbnail31_3" }),
		new ERASER_SETTING("Thumbnail32_c", new string[4] { "Thumbnail32_0", "Thumbnail32_1", "Thumbnail32_2", "Thumbnail32_3" }),
		new ERASER_SETTING("Thumbnail33_c", new string[4] { "Thumbnail33_0", "Thumbnail33_1", "Thumbnail33_2", "Thumbnail33_3" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail34_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail35_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail36_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail37_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail38_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail39_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail40_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail41_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail0_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail0_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail0_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail0_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail0_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail0_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail48_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail49_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail50_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail51_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail52_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail53_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail54_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail55_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail56_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail57_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail58_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail59_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail60_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail61_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail62_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail63_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail64_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail65_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail66_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail67_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail68_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail69_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail70_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail71_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail72_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail73_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail74_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail75_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail76_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail77_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail78_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail79_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail80_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail81_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail82_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail83_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail84_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail85_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail86_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail87_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail88_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail89_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail90_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail91_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail92_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail93_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail94_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail95_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail96_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail97_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail98_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail99_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail100_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail101_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail102_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail103_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail104_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail105_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail106_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail107_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail108_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail109_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail110_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail111_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail112_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail113_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail114_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail115_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail116_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail117_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail118_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail119_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail120_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail121_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail122_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail123_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail124_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail125_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail126_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail127_0" }),
		new ERASER_SETTING("Thumbnail128_0", new string[4] { "Thumbnail128_0", "Thumbnail128_1", "Thumbnail128_2", "Thumbnail128_3" }),
		new ERASER_SETTING("Thumbnail129_0", new string[4] { "Thumbnail129_0", "Thumbnail129_1", "Thumbnail129_2", "Thumbnail129_3" }),
		new ERASER_SETTING("Thumbnail130_0", new string[4] { "Thumbnail130_0", "Thumbnail130_1", "Thumbnail130_2", "Thumbnail130_3" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail131_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail132_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail133_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail134_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail135_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail136_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail137_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail138_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail139_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail140_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail141_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail142_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail143_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail144_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail145_0" }),
		new ERASER_SETTING("", new string[1] { "Thumbnail146_0" })
	};
}
