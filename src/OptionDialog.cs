/*
 * Options dialog that shows and toggles four on/off settings: control assist, BGM, SE and voice.
 * OpenDialog lays out the panel with or without the tutorial button, depending on whether the
 * title scene is current. It then loads the current values into local flags and button sprites and
 * opens through the base class. Each toggle click flips its flag, swaps the sprite and writes the
 * value back to GameSaveData or AudioManager, stopping sound when a sound setting is turned off.
 * Click handlers do nothing while IsBtnActive is false.
 */
using UnityEngine;
using TMPro;

public class OptionDialog : SimpleDialogBase
{
	[Header("オプション項目を設定するボタン")]
	[SerializeField] private tk2dButtonController ctrlAssistButton;
	[SerializeField] private tk2dButtonController bgmButton;
	[SerializeField] private tk2dButtonController seButton;
	[SerializeField] private tk2dButtonController voiceButton;
	[SerializeField] private GameObject tutorial;
	[SerializeField] private tk2dSlicedController back;
	[SerializeField] private GameObject underBtn;
	private AudioManager.BGM_INDEX prevBgm;

	private const string PAD_ON = "pad_on";
	private const string PAD_OFF = "pad_off";

	public enum ButtonType
	{
		charaControl,
		bgm,
		se,
		voice
	}

	private bool ctrlAssist;
	private bool bgmPlay;
	private bool sePlay;
	private bool voicePlay;

	[SerializeField,Header("デバッグボタンテキスト")]
	private TextMeshPro debugBtnText;

	private void Awake()
	{
		// Each button maps to one ButtonType, and all four share ClickToggleButton.
		ctrlAssistButton.AddClickEvent(() => ClickToggleButton(ButtonType.charaControl));
		bgmButton.AddClickEvent(() => ClickToggleButton(ButtonType.bgm));
		seButton.AddClickEvent(() => ClickToggleButton(ButtonType.se));
		voiceButton.AddClickEvent(() => ClickToggleButton(ButtonType.voice));
	}

	/// <summary>
	/// Must run before the dialog is shown, because ClickToggleButton flips these cached bools
	/// rather than re-reading the stored settings.
	/// </summary>
	private void LoadParams()
	{
		ctrlAssist = GameSaveData.GetCharaControlAssist();
		bgmPlay = SingletonCustom<AudioManager>.Instance.IsBgmFlg();
		sePlay = SingletonCustom<AudioManager>.Instance.IsSeFlg();
		voicePlay = SingletonCustom<AudioManager>.Instance.IsVoiceFlg();
		ChangeButtonSprite(ctrlAssistButton, ctrlAssist);
		ChangeButtonSprite(bgmButton, bgmPlay);
		ChangeButtonSprite(seButton, sePlay);
		ChangeButtonSprite(voiceButton, voicePlay);
	}

	/// <summary>
	/// The sprite name is the only visual cue for a setting: pad_on when true, pad_off when false.
	/// </summary>
	private void ChangeButtonSprite(tk2dButtonController button, bool flg)
	{
		button.TextureName = flg ? PAD_ON : PAD_OFF;
	}

	/// <summary>
	/// Layout is set before LoadParams and Open, so the panel opens at its final size.
	/// </summary>
	public void OpenDialog()
	{
		//チュートリアルが必要な場合は
		if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.TITLE))
		{
			AddTutorialButton();
		}
		else
		{
			RemoveTutorialButton();
		}
		LoadParams();
		Open();
	}

	public void ClickCloseBtn()
	{
		if (IsBtnActive() == false)
		{
			return;
		}
		Close();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON,false);
	}

	public void ClickToggleButton(ButtonType soundType)
	{
		if (IsBtnActive() == false)
		{
			return;
		}
		// Every case uses the same order: flip the cached flag, update the sprite, then store the
		// new value.
		switch (soundType)
		{
			case ButtonType.charaControl:
				ctrlAssist = !ctrlAssist;
				ChangeButtonSprite(ctrlAssistButton, ctrlAssist);
				//設定を保存
				GameSaveData.SetCharaControlAssist(ctrlAssist);
				break;
			case ButtonType.bgm:
				bgmPlay = !bgmPlay;
				ChangeButtonSprite(bgmButton, bgmPlay);
				SingletonCustom<AudioManager>.Instance.SetBgmFlg(bgmPlay);
				//BGMを再生させておく
				if (bgmPlay == true)
				{
					// Turning BGM back on restarts playback; turning it off calls BgmStop with
					// MAX_NUM.
					SingletonCustom<AudioManager>.Instance.RestartPlay();
				}
				else
				{
					SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM , true);
				}

				break;
			case ButtonType.se:
				sePlay = !sePlay;
				ChangeButtonSprite(seButton, sePlay);
				SingletonCustom<AudioManager>.Instance.SetSeFlg(sePlay);
				// SE and voice act only on the off transition; turning them on just sets the flag.
				if (sePlay == false)
				{
					SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.MAX_NUM);
				}

				break;
			
			
			case ButtonType.voice:
				voicePlay = !voicePlay;
				ChangeButtonSprite(voiceButton, voicePlay);
				SingletonCustom<AudioManager>.Instance.SetVoiceFlg(voicePlay);
				if (voicePlay == false)
				{
					// Voice is stopped for both the boy and girl voice sets.
					SingletonCustom<AudioManager>.Instance.VoiceStop(AudioManager.VOICE_BOY_INDEX.MAX_NUM,false);
					SingletonCustom<AudioManager>.Instance.VoiceStop(AudioManager.VOICE_GIRL_INDEX.MAX_NUM, false);
				}

				break;
		}
		// The click sound plays after the new flag has been stored, for every button type.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON,false);
	}

	public void ClickTutorial()
	{
		if (IsBtnActive() == false)
		{
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
			return;
		}
		// The dialog destroys its own object instead of closing before the tutorial scene is
		// requested.
		Destroy(gameObject);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TUTORIAL, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON,false);
	}

	public void ClickDesideBtn()
	{
		if (IsBtnActive() == false)
		{
			return;
		}

		Close();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON,false);
	}

	/// <summary>
	/// Layout without the tutorial: the background is 653.1673 tall at y 334, and the lower buttons
	/// are raised to y 100.
	/// </summary>
	private void RemoveTutorialButton()
	{
		back.DimensionsY = 653.1673f;
		back.transform.SetLocalPositionY(334);
		underBtn.transform.SetLocalPositionY(100);
		tutorial.gameObject.SetActive(false);
	}

	/// <summary>
	/// Layout for the title scene: the background grows by 185 to 838.1673 and moves to y 444, the
	/// lower buttons sit at y 0, and the tutorial is shown.
	/// </summary>
	private void AddTutorialButton()
	{
		back.DimensionsY = 838.1673f;
		back.transform.SetLocalPositionY(444);
		underBtn.transform.SetLocalPositionY(0);
		tutorial.gameObject.SetActive(true);
	}

	/// <summary>
	/// デバッグ表示のOFFの処理
	/// </summary>
	public void ClickDebugOff()
	{
		// The label reflects IsDebug(MAX) as read after DebugOff, so it shows D:ON only if that
		// query still returns true.
		DebugManager.Instance.DebugOff(DebugManager.DEBUG_TYPE.MAX);
		//デバッグが全部オンだったら
		if (DebugManager.Instance.IsDebug(DebugManager.DEBUG_TYPE.MAX) == true)
		{
			debugBtnText.text = "D:ON";
		}
		else
		{
			debugBtnText.text = "D:OFF";
		}
	}
}
