/*
 * Menu screen for choosing an online event. On enable it switches to menu music if needed,
 * registers LayerEnd as the current layer's close callback, shows ads and fills in the tournament
 * status. Each button handler first calls IsActive, which passes only while LayerEnd is still the
 * registered close callback. It then stores the chosen game mode and loads the matching scene.
 * Closing the layer and pressing the return button both lead to the title scene.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// トーナメント選択シーンクラス
/// </summary>
public class Scene_EventSelect : MonoBehaviour {
	// トーナメント情報
	[SerializeField]
	[Header("トーナメント情報")]
	private GameObject[] tournamentDataObj;                 // トーナメントデータ

	// 情報テキスト
	[SerializeField]
	[Header("情報テキスト")]
	private TextMeshPro[] jointText;                        // 参加まで何日か

	/// <summary>
	/// 有効状態になった時
	/// </summary>
	private void OnEnable() {
		// BGM変更
		if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying (AudioManager.BGM_INDEX.MENU)) {
			// Runs only when menu music is not already playing, so coming back to this screen does
			// not restart it; the current music is stopped before the menu track starts.
			SingletonCustom<AudioManager>.Instance.BgmStop (AudioManager.BGM_INDEX.MAX_NUM, true);
			SingletonCustom<AudioManager>.Instance.BgmPlay (AudioManager.BGM_INDEX.MENU, true, 0F, 0.75F, 1F, 0F);
		}
		OpenLayer();

		AdManager.Instance.ShowFullScreen(0);

		ShowTournamentData();

		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
	}

	/// <summary>
	/// 画面閉じ終わりコールバック
	/// </summary>
	/// <param name="_closeType">閉じ方の管理</param>
	private void LayerEnd (SceneManager.LayerCloseType _closeType) {
		// The close type is ignored, so every way of closing goes to the title.
		ReturnScene ();
	}

	/// <summary>
	/// レイヤー終了処理
	/// </summary>
	private void OpenLayer() {
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	/// <summary>
	/// 始まっているかどうか
	/// </summary>
	/// <returns>始まっているかどうか</returns>
	private bool IsActive() {
		// Delegate equality matches target and method, so this is true only while this instance's
		// LayerEnd is the current close callback; once another layer replaces it, the clicks do
		// nothing.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
	}

	/// <summary>
	/// トーナメント情報表示の切り替え
	/// </summary>
	private void ShowTournamentData() {
		// トーナメントに参加中か
		if (GameSaveData.IsTournamentPt()) {
			// Three states: already entered, a tournament open now (the check returns something
			// other than MAX), or neither, which shows the days until the next one. Element 0 of
			// each array serves the first two states and element 1 the last.
			jointText[0].text = "参加中";
			tournamentDataObj[0].SetActive(true);
			tournamentDataObj[1].SetActive(false);
		}
		else if (GameSaveData.CheckNeedTournamentOpponent(SingletonCustom<NiftyNetwork>.Instance.GetClock()) != GameSaveData.TournamentType.MAX) {
			jointText[0].text = "開催中";
			tournamentDataObj[0].SetActive(true);
			tournamentDataObj[1].SetActive(false);
		}
		else {
			jointText[1].text = "開催まであと " + GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) + " 日";
			tournamentDataObj[0].SetActive(false);
			tournamentDataObj[1].SetActive(true);
		}
	}

	/// <summary>
	/// 全国選手権ボタンを押した時
	/// </summary>
	/// <param name="_eventNo">0:オンライン対戦　1:全国遠征(トーナメント)　2:ランダムマッチ</param>
	public void ClickEventBtn(int _eventNo) {
		if (!IsActive()) {
			return;
		}
		switch (_eventNo) {
			case 0:
				PlayerPrefs.SetInt("DEFINE_OPEN_RANKING", 0);
				GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.NETWORK);
				SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
				break;

			// 全国遠征
			case 1:
				// サインアップが終わっているかどうか
				if (PlayerPrefs.GetInt("DEFINE_SIGN_UP", 0) == 0) {
					SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "全国遠征でプロフィールを" + System.Environment.NewLine + "設定してください");
				}
				else {
					GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT);
					SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT);
				}
				break;

			// ランダムマッチ
			case 2:
				// サインアップが終わっているかどうか
				if (PlayerPrefs.GetInt("DEFINE_SIGN_UP", 0) == 0) {
					SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "全国遠征でプロフィールを" + System.Environment.NewLine + "設定してください");
				}
				else {
					GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.RANDOM_MATCH);
					SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.RANDOM_MATCH, LoadingManager.FADE_TYPE.OUT);
				}
				break;
		}
		// Plays on every call that passes IsActive, including the dialog path and event numbers
		// outside 0 to 2.
		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// タイトルシーンに戻る
	/// </summary>
	private void ReturnScene() {
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
	}

	/// <summary>
	/// 戻るボタンを押した時
	/// </summary>
	public void ClickReturnBtn() {
		if (!IsActive()) {
			return;
		}
		ReturnScene();

		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON);
	}
}
