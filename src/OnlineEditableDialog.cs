/*
 * Shows a modal message for profile editing. Show picks the text from MESSAGE by type, shows OK
 * alone for notices or yes/no for confirmations, and pops the panel open from scale 0. ClickYes
 * closes and then runs Entry for the two save confirmations or DeleteData for the delete
 * confirmation. Every close goes through Hide, which shrinks the panel, deactivates it a little
 * later and makes the profile interactive again. showFlg tracks whether the dialog is open, and
 * both click handlers do nothing while it is false.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// プロフィール編集の確認ダイアログ。種類ごとの文を出し、お知らせはOKだけ、確認は「はい・いいえ」。
/// 「はい」で登録（OnlineProfile.Entry）か削除（OnlineProfile.DeleteData）を行い、閉じたらプロフィールの操作を戻す。
/// </summary>
public class OnlineEditableDialog : MonoBehaviour
{
	/// <summary>
	/// ダイアログの種類
	/// </summary>
	public enum DIALOG_TYPE
	{
		/// <summary>
		/// The member order matters: it is the index into MESSAGE, and IsCheck treats the last
		/// three as yes/no confirmations.
		/// </summary>
		EDITABLE_EDIT_NO = 0,		// 今は編集できない
		EDITABLE_TEXT,				// 名前が正しくない（空白のみ・文字数）
		EDITABLE_EDIT_FIRST_CHECK,	// 初回登録・再登録の確認
		EDITABLE_EDIT_CHECK,		// 更新の確認
		EDITABLE_DELETE,			// 削除の確認
	}

	/// <summary>
	/// 種類ごとの文（DIALOG_TYPE順）
	/// </summary>
	private static readonly string[] MESSAGE =
	{
		"この項目は" + System.Environment.NewLine + "再登録の時だけ" + System.Environment.NewLine + "変更できます",
		"名前は1～7文字で" + System.Environment.NewLine + "入力してください",
		"この内容で登録しますか？" + System.Environment.NewLine + "登録後は次の再登録まで" + System.Environment.NewLine + "一部の項目を変更できません",
		"この内容で更新しますか？",
		"プロフィールを" + System.Environment.NewLine + "削除しますか？",
	};

	public DIALOG_TYPE dialogType;

	[SerializeField]
	private OnlineProfile onlineProfile;

	[SerializeField]
	private GameObject dialog;

	[SerializeField]
	private GameObject Frame;

	/// <summary>文</summary>
	[SerializeField]
	private Text message;

	/// <summary>OKボタン（お知らせ）</summary>
	[SerializeField]
	private GameObject okButton;

	/// <summary>はい・いいえボタン（確認）</summary>
	[SerializeField]
	private GameObject yesNoButton;

	private bool showFlg;

	/// <summary>
	/// 種類の文でダイアログを表示する
	/// </summary>
	public void Show(DIALOG_TYPE _type)
	{
		showFlg = true;
		dialogType = _type;

		if (message != null)
		{
			// MESSAGE has one entry per DIALOG_TYPE, in the same order, so the cast gives the
			// matching text.
			message.text = MESSAGE[(int)_type];
		}

		// dialogType was just set above, so IsCheck judges the type being shown now.
		bool isCheck = IsCheck();
		if (okButton != null)
		{
			okButton.SetActive(!isCheck);
		}
		if (yesNoButton != null)
		{
			yesNoButton.SetActive(isCheck);
		}

		if (Frame != null)
		{
			Frame.SetActive(true);
		}
		if (dialog != null)
		{
			dialog.SetActive(true);
			// 大きさ0から開く（zは保つ）
			dialog.transform.localScale = new Vector3(0f, 0f, dialog.transform.localScale.z);
			// Scale is zeroed on x and y first, so each open animates from nothing to full size
			// over 0.2 s, even if a close tween was still running.
			iTween.ScaleTo(dialog, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		}
	}

	/// <summary>
	/// 表示中か
	/// </summary>
	public bool IsShow()
	{
		return showFlg;
	}

	/// <summary>
	/// 「はい」：確認の内容を実行する
	/// </summary>
	public void ClickYes()
	{
		// Ignores clicks after the dialog has closed, so a second tap cannot run Entry or
		// DeleteData twice.
		if (!showFlg)
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		DIALOG_TYPE type = dialogType;
		// Hide runs first, which makes the profile interactable again before Entry or DeleteData
		// is called. The two notice types only close.
		Hide();

		switch (type)
		{
			case DIALOG_TYPE.EDITABLE_EDIT_FIRST_CHECK:
			case DIALOG_TYPE.EDITABLE_EDIT_CHECK:
				onlineProfile.Entry();
				break;
			case DIALOG_TYPE.EDITABLE_DELETE:
				onlineProfile.DeleteData();
				break;
		}
	}

	/// <summary>
	/// 「OK」「いいえ」：閉じるだけ
	/// </summary>
	public void ClickHide()
	{
		if (!showFlg)
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		Hide();
	}

	/// <summary>
	/// 閉じてプロフィールを操作できるように戻す
	/// </summary>
	public void Hide()
	{
		showFlg = false;

		if (Frame != null)
		{
			Frame.SetActive(false);
		}
		if (dialog != null)
		{
			// The shrink tween takes 0.2 s. The panel is deactivated by HideInvoke 0.3 s later, so
			// the tween can finish first.
			iTween.ScaleTo(dialog, iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
			// 0.2秒の縮小が終わってから消す
			Invoke("HideInvoke", 0.3f);
		}

		// Runs on every Hide, including a direct call while the dialog is already closed.
		onlineProfile.Interactable(true);
	}

	public void HideInvoke()
	{
		// 縮小中にまた開かれた時は消さない
		if (!showFlg)
		{
			// If Show ran again during the shrink delay, showFlg is true and the reopened panel
			// stays active.
			dialog.SetActive(false);
		}
	}

	//---------------------------
	// 「はい・いいえ」で確認する種類か
	private bool IsCheck()
	{
		return dialogType == DIALOG_TYPE.EDITABLE_EDIT_FIRST_CHECK
			|| dialogType == DIALOG_TYPE.EDITABLE_EDIT_CHECK
			|| dialogType == DIALOG_TYPE.EDITABLE_DELETE;
	}
}
