/*
 * Drives a sound settings panel. A toggle opens or closes a row of music, voice and SE buttons by
 * tweening them between x = 0 and the x each had in Awake while fading their alpha. While the
 * panel is open, a touch that hits none of the buttons closes it. The three toggles work only when
 * the panel is open and its fade-in has finished. Each flips its AudioManager flag, stops or
 * starts audio, refreshes textures and colours, and plays a button sound. Turning music on plays
 * MENU in the title scene and MAIN_GAME elsewhere.
 */
using System;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	[Header("サウンドボタン")]
	[SerializeField] private tk2dButtonController soundBtn = null;
	[Header("設定ボタン")]
	[SerializeField] private tk2dButtonController[] configBtnlist = null;
	// アニメーション時間
	[SerializeField, Header("アニメーション時間")] private float animationTime = 0.75f;
	/// <summary>
	/// Stores the open positions of configBtnlist by index; Close and OnEnable move the buttons to
	/// x = 0 instead.
	/// </summary>
	private float[] defPos = null;
	private Color colorTemp;

	private bool isOpen;			// 設定ボタン類を開きました。
	/// <summary>
	/// Only OpenComplete sets this true, after a fade-in. The toggle handlers wait for it, and Open
	/// and Close clear it.
	/// </summary>
	private bool isOpenComplete;    // 設定ボタン類のアニメーション完了しましたか？

	private Boolean isSound;

	/// <summary>
	/// Row i holds the on and off texture names (columns 0 and 1) for configBtnlist[i], so the list
	/// must be ordered music, voice, SE.
	/// </summary>
	public static readonly string[,] SoundTexName = { { "btn_music_on", "btn_music_off" }, { "btn_voice_on", "btn_voice_off" }, { "btn_se_on", "btn_se_off" }, { "MAX", "MAX" } };

	void Update()
	{
		// 開いている
		if(isOpen)
		{
			// タッチ開始
			if(SingletonCustom<TouchManager>.Instance.CheckTouchDown())
			{
				// ボタンをタッチしていない場合
				if(!CheckTouchBtn())
				{
					Close();
				}
			}
		}    
	}

	void Awake()
	{
		defPos = new float[configBtnlist.Length];

		// それぞれのボタンの初期位置を格納する
		for(int ii = 0; ii < configBtnlist.Length; ii++)
		{
			// This records the designed open x before OnEnable moves the buttons to 0, which works
			// because Unity calls Awake before OnEnable.
			defPos[ii] = configBtnlist[ii].transform.localPosition.x;
		}

	}

	void OnEnable()
	{
		for(int ii = 0; ii < configBtnlist.Length; ii++)
		{
			iTween.Stop(configBtnlist[ii].gameObject);
			// Every enable snaps the buttons to the collapsed, invisible state and stops any tween
			// that would keep moving them.
			configBtnlist[ii].transform.SetLocalPositionX(0);
			configBtnlist[ii].ColorA = 0;
		}

		UpdateTexture();
	}

	// テクスチャ更新処理
	void UpdateTexture()
	{

		// 音のテクスチャ
		soundBtn.TextureName = SingletonCustom<AudioManager>.Instance.IsSound() ? "btn_sound_on" : "btn_sound_off";

		// ボタンの色を変える
		ChangeButtonColor(0, SingletonCustom<AudioManager>.Instance.IsBgmFlg());
		ChangeButtonColor(1, SingletonCustom<AudioManager>.Instance.IsVoiceFlg());
		ChangeButtonColor(2, SingletonCustom<AudioManager>.Instance.IsSeFlg());
	}

	// ボタンの色を変える
	void ChangeButtonColor(Int32 btnNum, Boolean isOn)
	{
		// オン処理の場合
		if(isOn)
		{
			configBtnlist[btnNum].TextureName = SoundTexName[btnNum, 0];

			// Each button's first child must carry a tk2dSprite, which is tinted together with the
			// button.
			configBtnlist[btnNum].Color = ColorPalet.white;

			// 子要素も取っていく
			configBtnlist[btnNum].transform.GetChild(0).GetComponent<tk2dSprite>().color = ColorPalet.white;
		}
		// オフ処理
		else
		{
			configBtnlist[btnNum].TextureName = SoundTexName[btnNum, 1];

			configBtnlist[btnNum].Color = ColorPalet.gray;

			configBtnlist[btnNum].transform.GetChild(0).GetComponent<tk2dSprite>().color = ColorPalet.gray;
		}
	}

	// ボタンをタッチしているか
	bool CheckTouchBtn()
	{
		// ボタンをタッチしている場合
		if(SingletonCustom<TouchManager>.Instance.CheckHitObject(soundBtn.gameObject))
		{
			return true;
		}

		// それぞれのボタンを走る
		for(int ii = 0; ii < configBtnlist.Length; ii++)
		{
			// ボタンをタッチしている場合
			if(SingletonCustom<TouchManager>.Instance.CheckHitObject(configBtnlist[ii].gameObject))
			{
				return true;
			}
		}

		return false;
	}

	// 押されたら、開く
	public void ClickConfigBtn()
	{
		// 開いている時は閉じる
		if(isOpen)
		{
			Close();
			return;
		}

		Open();
	}

	// 開く
	private void Open()
	{
		// 開いている時は処理を受け付けない
		if(isOpen)
		{
			// Both Open and Close check isOpen first, so repeated calls do nothing; ClickConfigBtn
			// chooses between them.
			return;
		}

		// それぞれのボタンを動かす
		for(int ii = 0; ii < configBtnlist.Length; ii++)
		{
			// それぞれのボタンを止める
			iTween.Stop(configBtnlist[ii].gameObject);

			// それぞれのボタンを動かす
			iTween.MoveTo(configBtnlist[ii].gameObject, iTween.Hash(
				 iTween.PARAM_LIST.IS_LOCAL, true,
				iTween.PARAM_LIST.X, defPos[ii],
				iTween.PARAM_LIST.TIME, animationTime,
				iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true
			));

			// 色を変える処理
			colorTemp = configBtnlist[ii].Color;

			// 色を見えるように変え、色を変えて、arg8_callend_methodで動作完了処理
			colorTemp.a = 1;
			// Each button's colour tween calls OpenComplete when it ends. Toggles are therefore
			// accepted after half of animationTime (0.375 s by default), while the move runs the
			// full animationTime. These tweens ignore time scale.
			iTween.ColorTo(configBtnlist[ii].gameObject, iTween.Hash(
				iTween.PARAM_LIST.COLOR, colorTemp,
				iTween.PARAM_LIST.TIME, animationTime * 0.5f,
				iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
				iTween.PARAM_LIST.CALL_END_METHOD, (Action)OpenComplete
			));
		}

		// 開く処理
		isOpen = true;

		// 動作完了してない処理
		isOpenComplete = false;
	}

	// 開く動作完了時に呼ばれる処理
	public void OpenComplete()
	{
		// 完了した
		isOpenComplete = true;
	}

	// 閉じる
	private void Close()
	{
		// 閉じている時は処理しない
		if(!isOpen)
		{
			return;
		}

		// それぞれのボタンを走る
		for(int ii = 0; ii < configBtnlist.Length; ii++)
		{
			// ボタンを止める
			iTween.Stop(configBtnlist[ii].gameObject);

			// それぞれの位置に動かす
			iTween.MoveTo(configBtnlist[ii].gameObject, iTween.Hash(
				 iTween.PARAM_LIST.IS_LOCAL, true,
				 iTween.PARAM_LIST.X, 0,
				 iTween.PARAM_LIST.TIME, animationTime,
				 iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true
			 ));

			// 色を変える処理
			colorTemp = configBtnlist[ii].Color;

			// 色を見えなくする
			colorTemp.a = 0;
			// Each button's earlier tweens are stopped first so a half-finished open does not
			// fight this one. The fade-out needs no end callback because isOpenComplete is set
			// false right after the loop.
			iTween.ColorTo(configBtnlist[ii].gameObject, iTween.Hash(
				iTween.PARAM_LIST.COLOR, colorTemp,
				iTween.PARAM_LIST.TIME, animationTime * 0.5f,
				iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true
			));
		}

		// 開いてない処理
		isOpen = false;
		// 動作完了してない処理
		isOpenComplete = false;
	}

	// 押されたら、音のオンオフ処理
	public void ClickMusicBtn()
	{
		// 開いていないと処理しない
		if (!isOpen)
			return;

		// まだ動作完了してない場合
		if (!isOpenComplete)
			return;

		// BGMが鳴っている場合
		if (SingletonCustom<AudioManager>.Instance.IsBgmFlg())
		{
			// オフにする
			SingletonCustom<AudioManager>.Instance.SetBgmFlg(false);

			// 音を流さない
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
		}
		// BGMが鳴っていない場合
		else
		{
			// オンにする
			SingletonCustom<AudioManager>.Instance.SetBgmFlg(true);

			// シーンがタイトルの場合
			if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.TITLE))
			{
				// BGMを流す
				SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true, 0f, 0.75f, 1f, 0f);
			}
			// タイトル以外の場合
			else
			{
				// BGMを流す
				SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_GAME, true, 0f, 0.75f, 1f, 0f);
			}
		}

		// テクスチャ更新処理
		UpdateTexture();

		// ボタン音を鳴らす
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);
	}

	// 押されたら、音声のオンオフ処理
	public void ClickVoiceBtn()
	{
		// 開いていないと処理しない
		if (!isOpen)
			return;

		// まだ動作完了してない場合
		if (!isOpenComplete)
			return;

		// オンの場合
		if (SingletonCustom<AudioManager>.Instance.IsVoiceFlg())
		{
			// オフにする
			SingletonCustom<AudioManager>.Instance.SetVoiceFlg(false);

			// 音を流さない
			SingletonCustom<AudioManager>.Instance.VoiceStop(AudioManager.VOICE_BOY_INDEX.MAX_NUM, false);
			// Turning voice off stops both voice index sets. Turning it on starts nothing, unlike
			// music.
			SingletonCustom<AudioManager>.Instance.VoiceStop(AudioManager.VOICE_GIRL_INDEX.MAX_NUM, false);
		}
		// オフの場合
		else
		{
			// オンにする
			SingletonCustom<AudioManager>.Instance.SetVoiceFlg(true);
		}

		// テクスチャ更新処理
		UpdateTexture();

		// ボタン音を鳴らす
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);
	}

	// 押されたら、SEのオンオフ処理
	public void ClickSeBtn()
	{
		// 開いていないと処理しない
		if (!isOpen)
			return;

		// まだ動作完了してない場合
		if (!isOpenComplete)
			return;

		// オンの場合
		if (SingletonCustom<AudioManager>.Instance.IsSeFlg())
		{
			// オフにする
			SingletonCustom<AudioManager>.Instance.SetSeFlg(false);

			// 音を流さない
			SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.MAX_NUM);
		}
		// オフの場合
		else
		{
			// オンにする
			SingletonCustom<AudioManager>.Instance.SetSeFlg(true);
		}

		// テクスチャ更新処理
		UpdateTexture();

		// ボタン音を鳴らす
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);
	}

}
