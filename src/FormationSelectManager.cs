/*
 * Draws a chosen formation's four player icons on a field and shows how many copies are owned and
 * how many are still usable. SetFormationNo must run first, because it stores the number that
 * ShowFormation and GetSelectFormationNo read and the counts that NotRestOfNum compares.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// フォーメーション選択のフォーメーション表示管理
/// </summary>
public class FormationSelectManager : MonoBehaviour {
	private int selectFormationNo;      // 選択しているフォーメーション番号
	private int formationUseNum;		// 使っている数
	private int formationHaveNum;		// 持たせる数

	// フォーメーション保持数数表示テキスト
	[SerializeField]
	[Header("フォーメーション所持数")]
	private TextMeshPro formationHaveNumText;
	// フォーメーション使用可能数表示テキスト
	[SerializeField]
	[Header("フォーメーション使用可能数")]
	private TextMeshPro formationCanUseNumText;

	// フィールド左下アンカー
	[SerializeField]
	[Header("フィールド左下アンカー")]
	private Transform fieldLowerLeftAnchor;
	// フィールド右上アンカー
	[SerializeField]
	[Header("フィールド右上アンカー")]
	private Transform fieldUpperRightAnchor;
	// 選手のオブジェクト
	[SerializeField]
	[Header("選手のオブジェクト")]
	private tk2dSprite[] playerObj;

	/// <summary>
	/// フォーメーション番号設定
	/// </summary>
	/// <param name="_no">フォーメーション番号</param>
	/// <param name="_nowUerNo">今選択中のフォーメーション番号</param>
	public void SetFormationNo(int _no, int _nowUerNo) {
		selectFormationNo = _no;
		ShowFormation();
		formationUseNum = GameSaveData.GetFormationUseNumList(_no);
		// The formation currently in use does not count against itself, so it stays choosable.
		// Example: 2 owned and 2 used, where this is the current one, gives 1 used and shows 1
		// usable, and NotRestOfNum returns false.
		if (_nowUerNo == _no) {
			formationUseNum--;
		}
		formationHaveNum = GameSaveData.GetFormationHaveNum(_no);
		formationHaveNumText.text = formationHaveNum.ToString();
		formationCanUseNumText.text = (formationHaveNum - formationUseNum).ToString();
	}

	/// <summary>
	/// フォーメーション表示
	/// </summary>
	private void ShowFormation() {
		// フォーメーション情報
		PlayerData[] _nowFormation = SingletonCustom<FormationListManager>.Instance.GetPlayerData(selectFormationNo);

		// 選手アイコンの配置
		for (int i = 0; i < 4; i++) {
			playerObj[i].SetSprite(GameDataParams.PositionTypeTexName[(int)_nowFormation[i].swimType, 1]);
			// Placement is linear between the anchors: x = left + width × pos.x, while y is scaled
			// by 2, so a pos.y of 0.5 lands on the upper anchor.
			playerObj[i].transform.SetPositionX(fieldLowerLeftAnchor.position.x + (fieldUpperRightAnchor.position.x - fieldLowerLeftAnchor.position.x) * _nowFormation[i].pos.x);
			playerObj[i].transform.SetPositionY(fieldLowerLeftAnchor.position.y + (fieldUpperRightAnchor.position.y - fieldLowerLeftAnchor.position.y) * _nowFormation[i].pos.y * 2F);
		}
	}

	/// <summary>
	/// 選択しているフォーメーション番号取得
	/// </summary>
	/// <returns></returns>
	public int GetSelectFormationNo() {
		return selectFormationNo;
	}

	/// <summary>
	/// 持ち数の範囲内かどうか
	/// </summary>
	/// <returns></returns>
	public bool NotRestOfNum() {
		return formationUseNum >= formationHaveNum;
	}
}
