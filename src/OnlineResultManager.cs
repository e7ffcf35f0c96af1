/*
 * Shows the result screen after an online battle. Open reads the stored network result and takes
 * one of three branches: win, draw, or anything else as a loss. Each branch sets the result
 * sprite, saves the outcome to PlayerPrefs, starts a sprite animation and starts a delayed effect
 * coroutine. Open then fills in both players' school names and titles from the NiftyNetwork data.
 * OnEnable registers LayerEnd as the current layer's close callback, and IsActive compares against
 * that callback so the buttons respond only while this layer is current. Closing the layer or
 * pressing close loads the online battle scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// マルチプレイ結果管理
/// </summary>
public class OnlineResultManager : MonoBehaviour {
	#region 変数 
	//エリア番号表示
	[SerializeField]
	[Header("エリア番号")]
	tk2dClippedController areaNo;

	//エリア表示
	[SerializeField]
	[Header("エリア名")]
	tk2dClippedController areaName;

	//ホール情報
	[SerializeField]
	[Header("ホール情報")]
	GameObject holeData;

	//ホール表示
	[SerializeField]
	[Header("ホール")]
	TextMesh holeText;

	//ホール番号
	[SerializeField]
	[Header("ホール番号")]
	TextMesh holeNoText;

	//リザルト画像
	[SerializeField]
	[Header("結果画像")]
	tk2dSprite resultSprite;

	//プレイヤー名
	[SerializeField]
	[Header("プレイヤー名テキスト")]
	TextMesh[] playerNameText;

	//称号名
	[SerializeField]
	[Header("称号名テキスト")]
	TextMesh[] achieveNameText;

	//勝ち負けマーク
	[SerializeField]
	[Header("勝ち負けマーク")]
	tk2dSprite[] resultMark;

	//リザルトテキスト
	[SerializeField]
	[Header("最終結果文字")]
	GameObject finalResultText;

	//リザルトエフェクト
	[SerializeField]
	[Header("結果エフェクト")]
	ParticleSystem[] resultEffect;

	//リザルトエフェクトアンカー
	[SerializeField]
	[Header("結果エフェクトアンカー")]
	Transform resultEffectAnchor;

	//背景勝利エフェクト
	[SerializeField]
	[Header("背景勝利エフェクト")]
	ParticleSystem backWinEffect;

	//背景エフェクト
	[SerializeField]
	[Header("背景エフェクト")]
	ParticleSystem backEffect;
	#endregion

	#region ライフサイクルイベント
	//開始
	private void OnEnable() {
		// Registration happens on every enable, so a re-enabled screen re-registers LayerEnd for
		// whichever layer is current at that moment.
		OpenLayer();
	}

	/// <summary>
	/// 終了時に実行
	/// </summary>
	private void LayerEnd(SceneManager.LayerCloseType _closeType) {
		//オンラインバトルに戻る
		ReturnOnlineHome();
	}

	/// <summary>
	/// レイヤーオープン時に実行
	/// </summary>
	void OpenLayer() {
		//レイヤー終了時のコールバックを登録
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	/// <summary>
	/// 現在の画面が有効化どうか
	/// </summary>
	bool IsActive() {
		//自身と所属レイヤー終了時のコールバックが同じなら有効
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
	}
	#endregion

	//開く
	public void Open() {
		//エリア番号表示
		string _changeTextureAreaName;
		// Finds "area" in the area-name texture and takes the two characters after it. Every
		// occurrence of those two characters is replaced with the selected area as two digits. For
		// example, "title_area03" with area 5 becomes "title_area05". The name must contain "area"
		// followed by at least two characters.
		areaName.TextureName = _changeTextureAreaName = areaName.TextureName.Replace(areaName.TextureName.Substring(areaName.TextureName.IndexOf("area") + 4, 2), GameSaveData.GetSelectArea(GameSaveData.MainGameMode.MAX).ToString("D2"));
		// The area-number sprite receives the very same rewritten texture name as the area-name
		// sprite.
		areaNo.TextureName = _changeTextureAreaName;

		// Grows the final-result text vertically from zero height to its set scale over 0.5s,
		// after a 0.2s delay; easeOutBack overshoots slightly.
		iTween.ScaleFrom(finalResultText.gameObject, iTween.Hash(iTween.PARAM_LIST.Y, 0, iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.DELAY, 0.2f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));

		// Compared against NiftyNetwork.BATTLE_RESULT values; any value that is neither WIN nor
		// DRAW is handled as a loss below.
		int _getResult = GameSaveData.GetNetworkResult();
		Debug.Log("win..:" + GameSaveData.GetNetworkResult());
		Debug.Break();
		//勝ちの場合
		if (_getResult == (int)NiftyNetwork.BATTLE_RESULT.WIN) {
			resultSprite.SetSprite("text_win");
			// The outcome is stored as the enum's int under "DEFINE_BATTLE_RESULT"; the loss
			// branch writes LOSE explicitly, whatever raw value was read.
			PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT", (int)NiftyNetwork.BATTLE_RESULT.WIN);
			PlayWinProduction();
			// The effect index is the RESULT_EFFECT_TYPE value, so the resultEffect array must be
			// ordered like that enum. The 1s wait lines up with the 1s delay used by the
			// production tweens.
			StartCoroutine(PlayResultEffect(1f, (int)RESULT_EFFECT_TYPE.WIN));
			backWinEffect.gameObject.SetActive(true);

			//プレイヤーの方が勝ち
			resultMark[(int)MATCH_PLAYER.ME].SetSprite("c");
			// resultMark is indexed by MATCH_PLAYER: "c" goes to the winner and "e" to the loser.
			// The draw branch sets neither mark, so both keep their current sprites.
			resultMark[(int)MATCH_PLAYER.RIVAL].SetSprite("e");

			Debug.Log("勝利");
		}
		//引き分けの場合
		else if (_getResult == (int)NiftyNetwork.BATTLE_RESULT.DRAW) {
			resultSprite.SetSprite("text_draw");
			PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT", (int)NiftyNetwork.BATTLE_RESULT.DRAW);
			PlayDrawProduction();
			StartCoroutine(PlayResultEffect(1f, (int)RESULT_EFFECT_TYPE.DRAW));
			backEffect.gameObject.SetActive(true);

			Debug.Log("引き分け");
		}
		else {
			resultSprite.SetSprite("text_lose");
			PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT", (int)NiftyNetwork.BATTLE_RESULT.LOSE);
			PlayLoseProduction();
			StartCoroutine(PlayResultEffect(1f, (int)RESULT_EFFECT_TYPE.LOSE));
			backEffect.gameObject.SetActive(true);

			//相手が勝ち
			resultMark[(int)MATCH_PLAYER.ME].SetSprite("e");
			resultMark[(int)MATCH_PLAYER.RIVAL].SetSprite("c");

			Debug.Log("敗北");
		}

		//学校名取得
		playerNameText[(int)MATCH_PLAYER.ME].text = SingletonCustom<NiftyNetwork>.Instance.myData.schoolName;
		// Names come straight from the network singleton's myData and rivalData, which must
		// already be filled when Open runs.
		playerNameText[(int)MATCH_PLAYER.RIVAL].text = SingletonCustom<NiftyNetwork>.Instance.rivalData.schoolName;

		//称号取得
		achieveNameText[(int)MATCH_PLAYER.ME].text = OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.myData.achieve1, 0]
				  + OnlineUserData.AchiveLinkList[SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink]
				  + OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.myData.achieve2, 0];

		// A title is built as achieve1's text, then the link word, then achieve2's text, all taken
		// from column 0 of AchiveList. Each stored index must lie inside its table.
		achieveNameText[(int)MATCH_PLAYER.RIVAL].text = OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve1, 0]
				  + OnlineUserData.AchiveLinkList[SingletonCustom<NiftyNetwork>.Instance.rivalData.achieveLink]
				  + OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve2, 0];
	}

	//勝ち演出
	void PlayWinProduction() {
		//初期化
		resultSprite.transform.SetLocalScale(0, 0, 1);
		//アニメーション
		iTween.ScaleTo(resultSprite.gameObject, iTween.Hash("x", 1f, "y", 1f, "delay", 1f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
		// Rotating to -1080 degrees on z is three full turns, using the same delay and time as the
		// scale so the sprite spins while it grows.
		iTween.RotateTo(resultSprite.gameObject, iTween.Hash("z", -1080f, "delay", 1f, "time", 0.5f));
	}

	//負け演出
	void PlayLoseProduction() {
		//初期化
		resultSprite.color = new Color(1, 1, 1, 0);
		// ValueTo calls SetFadeAlpha by name each frame with values from 0 to 1, fading the sprite
		// in over 1s after a 1s delay. Renaming SetFadeAlpha silently stops the fade.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "delay", 1f, "time", 1f, "easetype", iTween.EaseType.linear, "onupdate", "SetFadeAlpha"));
	}
	void SetFadeAlpha(float _value) {
		resultSprite.color = new Color(1, 1, 1, _value);
	}

	//引き分け演出
	void PlayDrawProduction() {
		//初期化
		resultSprite.transform.SetLocalScale(0, 0, 1);
		//アニメーション
		iTween.ScaleTo(resultSprite.gameObject, iTween.Hash("x", 1f, "y", 1f, "delay", 1f, "time", 0.3f));
		// Shakes up to 12 units on x and y for 1s, starting together with the 0.3s grow.
		iTween.ShakePosition(resultSprite.gameObject, iTween.Hash("x", 12f, "y", 12f, "delay", 1f, "time", 1f));
	}

	// エフェクト再生
	IEnumerator PlayResultEffect(float waitTime, int _effectNo) {
		yield return new WaitForSeconds(waitTime);
		// The clone is created at the anchor's world position and then reparented, keeping that
		// position. Its parent is the result sprite's parent, so it is not affected by the
		// sprite's own scale and rotation tweens.
		Instantiate(resultEffect[_effectNo].gameObject, resultEffectAnchor.position, Quaternion.identity).transform.parent = resultSprite.transform.parent;
		if (_effectNo == (int)RESULT_EFFECT_TYPE.WIN) {
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHEER_JOY);
		} else if (_effectNo == (int)RESULT_EFFECT_TYPE.LOSE) {
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHEER_JOY);
		} else if (_effectNo == (int)RESULT_EFFECT_TYPE.DRAW) {
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHEER_JOY);
		}
	}

	//オンラインバトルホームに戻る
	void ReturnOnlineHome() {
		// Reached through LayerEnd when the layer closes.
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
	}

	// 閉じるボタンを押した時
	public void ClickCloseButton() {
		//有効じゃなければ処理しない
		if (!IsActive()) {
			return;
		}

		//オンラインバトルシーンへ
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);

		//ボタン音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	//Twitter報告ボタンを押した時
	public void ClickTwitterButton() {
		//有効じゃなければ処理しない
		if (!IsActive()) {
			return;
		}

		PostShare.ToTwitter("", "");

		//ボタン音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	//LINE報告ボタンを押した時
	public void ClickLineButton() {
		//有効じゃなければ処理しない
		if (!IsActive()) {
			return;
		}

		PostShare.ToLINE("");

		//ボタン音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
}
