using System;
using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// トーナメントの対戦開始演出。「N回戦 第M試合」と両校の名前を出し、終わったらコールバックを呼ぶ。
/// </summary>
public class BattleStartProduction : MonoBehaviour
{
	[SerializeField, Header("演出のルート（子のオブジェクト）")]
	GameObject root;
	[SerializeField, Header("背景フェード")]
	tk2dSpriteController fade;
	[SerializeField, Header("試合テキスト")]
	TextMeshPro battleText;
	[SerializeField, Header("学校名（ベンチ順）")]
	TextMeshPro[] schoolNameText;
	[SerializeField, Header("自分の学校の印（ベンチ順）")]
	GameObject[] ownMark;

	// 表示時間
	const float SHOW_TIME = 2.5f;
	// フェード時間
	const float FADE_TIME = 0.5f;

	Action onEnd;

	Color colorTemp;

	/// <summary>
	/// _delay秒後に再生し、終わったら_onEndを呼ぶ。
	/// _battleNumは回戦、_battleNoはその回戦の試合番号（どちらも1から）、
	/// 学校名はベンチ順、_benchNoは自分の学校のベンチ
	/// </summary>
	public void Play(int _battleNum, int _battleNo, string _schoolName0, string _schoolName1, int _benchNo, float _delay, Action _onEnd)
	{
		onEnd = _onEnd;
		StartCoroutine(_BattleStart(_battleNum, _battleNo, _schoolName0, _schoolName1, _benchNo, _delay));
	}

	IEnumerator _BattleStart(int _battleNum, int _battleNo, string _schoolName0, string _schoolName1, int _benchNo, float _delay)
	{
		if (root != null)
		{
			root.SetActive(false);
		}

		// 待機
		yield return new WaitForSeconds(_delay);

		if (battleText != null)
		{
			battleText.text = _battleNum + "回戦　第" + _battleNo + "試合";
		}
		if (schoolNameText != null && schoolNameText.Length >= 2)
		{
			schoolNameText[0].text = _schoolName0;
			schoolNameText[1].text = _schoolName1;
		}
		if (ownMark != null)
		{
			for (int i = 0; i < ownMark.Length; i++)
			{
				ownMark[i].SetActive(i == _benchNo);
			}
		}
		if (fade != null)
		{
			fade.ColorA = 0.0f;
			Fade(fade, 0.5f, FADE_TIME);
		}
		if (root != null)
		{
			root.SetActive(true);
		}

		if (SingletonCustom<AudioManager>.Instance != null)
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_VS);
		}

		yield return new WaitForSeconds(FADE_TIME + SHOW_TIME);

		if (fade != null)
		{
			Fade(fade, 0.0f, FADE_TIME);
		}

		yield return new WaitForSeconds(FADE_TIME);

		if (root != null)
		{
			root.SetActive(false);
		}
		onEnd?.Invoke();
	}

	/// <summary>
	/// アルファだけ変える
	/// </summary>
	void Fade(tk2dSpriteController _sprite, float _alpha, float _time)
	{
		colorTemp = _sprite.Color;
		colorTemp.a = _alpha;
		iTween.Stop(_sprite.gameObject);
		iTween.ColorTo(_sprite.gameObject, iTween.Hash(
			iTween.PARAM_LIST.COLOR, colorTemp,
			iTween.PARAM_LIST.TIME, _time));
	}
}
