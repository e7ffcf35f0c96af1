/*
 * Shows one formation choice as a button. SetData binds a slot number and a formation number,
 * writes the name, wires the click to the caller's callback, and sets the lock and fade overlays.
 * The fade marks a formation with no copies left, taken as owned minus used from the save data,
 * unless it is the formation already selected for the current mode. OnEnable repeats that check so
 * the overlay follows counts that changed while the button was hidden. SetUnlockData and Unlock
 * change the lock afterwards, and IsUnlock reads it back from the lock background.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// フォーメーション選択ボタン管理
/// </summary>
public class FormationSelectBtn : MonoBehaviour {

	public delegate void BtnCallBack(int _no, int _racketNo);

	// 仮のフォーメーション名
	[SerializeField]
	[Header("仮のフォーメーション名")]
	private TextMeshPro formationName;

	// フレーム
	[SerializeField]
	[Header("フレーム")]
	private tk2dButtonController frame;

	// 鍵
	[SerializeField]
	[Header("鍵背景")]
	private GameObject lockObjBack;
	[SerializeField]
	[Header("鍵")]
	private tk2dSprite lockObj;

	// フェード
	[SerializeField]
	[Header("使用可能が0のときのフェード")]
	private tk2dSprite noUseFade;

	private readonly Vector3 CHARACTER_SIZE = new Vector3(290F, 290F, 290F);
	private readonly Vector3 PREVIEW_ANGLE = new Vector3(0F, 180F, 0F);

	private Vector3 centerPosCorr;
	private int btnNo = 0;
	private int formationNo = 0;
	/// <summary>
	/// Set only by SetData and used by the fade checks; Unlock and SetUnlockData do not change it.
	/// </summary>
	private bool isUnlock = false;

	private BtnCallBack btnCallBack;

	/// <summary>
	/// 開始時
	/// </summary>
	private void Start () {
		// 290 × 0.5 = 145 forward and 290 × 0.175 = 50.75 down, giving (0, -50.75, 145).
		centerPosCorr = Vector3.forward * CHARACTER_SIZE.z * 0.5F + Vector3.down * CHARACTER_SIZE.y * 0.175F;
	}

	/// <summary>
	/// 有効状態になった時
	/// </summary>
	private void OnEnable () {
		// Example: 3 owned and 3 in use leaves 0, so the fade shows, then hides again if this
		// formation is the one currently selected.
		if (isUnlock) {
			// 使用可能数が無い時
			if (GameSaveData.GetFormationHaveNum(formationNo) - GameSaveData.GetFormationUseNumList(formationNo) <= 0) {
				noUseFade.gameObject.SetActive(true);
			}
			else {
				noUseFade.gameObject.SetActive(false);
			}

			// 現在使用しているものはフェードしない
			if (formationNo == GetSelectFormationNo()) {
				noUseFade.gameObject.SetActive(false);
			}
		}
		else {
			noUseFade.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 新しいデータを保存する
	/// </summary>
	public void SetData (int _no, int _formationNo, BtnCallBack _btnCallBack, bool _unlock) {
		this.btnNo = _no;
		this.formationNo = _formationNo;
		this.isUnlock = _unlock;

		// フォーメーション名表示
		formationName.text = SingletonCustom<FormationListManager>.Instance.GetName(_formationNo);

		// Clearing first keeps a reused button from also firing callbacks bound by earlier SetData
		// calls.
		frame.RemoveClickEvent();
		// The lambda reads btnNo and formationNo from the fields at click time and passes
		// formationNo as the delegate's second argument.
		frame.AddClickEvent(() => {
			_btnCallBack(btnNo, formationNo);
		});

		lockObjBack.gameObject.SetActive(!_unlock);

		// Formations in either unlock description table get a tinted lock sprite; nothing here
		// sets the colour back, so a reused button keeps the tint.
		if (GameDataParams.FORMATION_UNLOCK_DESC.ContainsKey(_formationNo) || GameDataParams.FORMATION_TOURNAMENT_UNLOCK_DESC.ContainsKey(_formationNo)) {
			// 隠し
			lockObj.color = new Color(0.96F, 1F, 0.34F);
		}

		if (isUnlock) {
			// 使用可能数が無い時
			if (GameSaveData.GetFormationHaveNum(formationNo) - GameSaveData.GetFormationUseNumList(formationNo) <= 0) {
				noUseFade.gameObject.SetActive(true);
			}
			else {
				noUseFade.gameObject.SetActive(false);
			}


			//現在使用しているものを表示すると外した時に使用可能数が0になった時に選択できると思い、できなかった
			if (formationNo == GetSelectFormationNo()) {
				noUseFade.gameObject.SetActive(false);
			}
		}
		else {
			noUseFade.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 選択フォーメーション番号を取得
	/// </summary>
	/// <returns></returns>
	private int GetSelectFormationNo() {
		// スクールエディットシーンなら
		if (GameSaveData.IsEditSchoolData()) {
			// School edit mode is checked before the game mode.
			return GameSaveData.GetSchoolEditSelectFormationNo();
		}

		// シングルなら
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)) {
			// NPC番号は-1
			return GameSaveData.GetSelectFormationNo(-1);
		}
		// Outside single mode the number comes from the player currently choosing a formation.
		return GameSaveData.GetSelectFormationNo(GameSaveData.GetFormationSelectPlayrNo());
	}

	/// <summary>
	/// ロック情報を更新する
	/// </summary>
	/// <param name="_unlock"></param>
	public void SetUnlockData(bool _unlock) {
		lockObjBack.gameObject.SetActive(!_unlock);
	}

	/// <summary>
	/// 解放
	/// </summary>
	public void Unlock() {
		lockObjBack.gameObject.SetActive(false);
	}

	/// <summary>
	/// 解放しているかどうか
	/// </summary>
	/// <returns></returns>
	public bool IsUnlock() {
		// Unlocked means the lock background is hidden, whatever isUnlock holds.
		return !lockObjBack.gameObject.activeSelf;
	}

	/// <summary>
	/// ボタン取得
	/// </summary>
	/// <returns></returns>
	public tk2dButtonController Button() {
		return frame;
	}
}
