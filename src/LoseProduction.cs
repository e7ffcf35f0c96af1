using System;
using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// トーナメントの敗退演出。SetDataで敗退した試合を受け取った時だけPlayで再生し、
/// 終わったらコールバックを呼ぶ（SetDataが無ければPlayは何もしない）。
/// </summary>
public class LoseProduction : MonoBehaviour
{
	[SerializeField, Header("演出のルート（子のオブジェクト）")]
	GameObject root;
	[SerializeField, Header("背景フェード")]
	tk2dSpriteController fade;
	[SerializeField, Header("試合テキスト")]
	TextMeshPro battleText;
	[SerializeField, Header("学校名")]
	TextMeshPro schoolNameText;

	// 表示時間
	const float SHOW_TIME = 2.5f;
	// フェード時間
	const float FADE_TIME = 0.5f;

	// 再生するデータがあるか
	bool isSetData;
	int battleNum;
	int battleNo;
	string schoolName;

	Action onEnd;

	Color colorTemp;

	/// <summary>
	/// 敗退した試合（回戦と試合番号、どちらも1から）と学校名を設定する
	/// </summary>
	public void SetData(int _battleNum, int _battleNo, string _schoolName)
	{
		isSetData = true;
		battleNum = _battleNum;
		battleNo = _battleNo;
		schoolName = _schoolName;
	}

	/// <summary>
	/// SetDataされていれば_delay秒後に再生し、終わったら_onEndを呼ぶ
	/// </summary>
	public void Play(float _delay, Action _onEnd)
	{
		if (!isSetData)
		{
			return;
		}
		isSetData = false;

		onEnd = _onEnd;
		StartCoroutine(_Lose(_delay));
	}

	IEnumerator _Lose(float _delay)
	{
		if (root != null)
		{
			root.SetActive(false);
		}

		// 待機
		yield return new WaitForSeconds(_delay);

		if (battleText != null)
		{
			battleText.text = battleNum + "回戦　第" + battleNo + "試合";
		}
		if (schoolNameText != null)
		{
			schoolNameText.text = schoolName + "　敗退";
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
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.LOSE);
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
