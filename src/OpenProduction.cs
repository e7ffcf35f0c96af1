using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// トーナメントの開催演出。大会名と大会の種類ごとの「開催」文字を出し、時間が経つか
/// （_isWaitTouchの時は）タップされたら消える。再生中はIsPlayがtrue。
/// </summary>
public class OpenProduction : MonoBehaviour
{
	[SerializeField, Header("演出のルート（子のオブジェクト）")]
	GameObject root;
	[SerializeField, Header("背景フェード")]
	tk2dSpriteController fade;
	[SerializeField, Header("大会名")]
	TextMeshPro headlineText;
	[SerializeField, Header("開催文字（大会の種類順）")]
	GameObject[] openText;

	// 表示時間
	const float SHOW_TIME = 2.0f;
	// フェード時間
	const float FADE_TIME = 0.5f;

	bool isPlay;

	Color colorTemp;

	/// <summary>
	/// _delay秒後に再生する。_tournamentTypeはGameSaveData.TournamentTypeの値、
	/// _isWaitTouchなら表示のあとタップされるまで待つ
	/// </summary>
	public void Play(float _delay, string _headline, int _tournamentType, bool _isWaitTouch)
	{
		isPlay = true;
		StopAllCoroutines();
		StartCoroutine(_Open(_delay, _headline, _tournamentType, _isWaitTouch));
	}

	/// <summary>
	/// 再生中か
	/// </summary>
	public bool IsPlay()
	{
		return isPlay;
	}

	IEnumerator _Open(float _delay, string _headline, int _tournamentType, bool _isWaitTouch)
	{
		if (root != null)
		{
			root.SetActive(false);
		}

		// 待機
		yield return new WaitForSeconds(_delay);

		if (headlineText != null)
		{
			headlineText.text = _headline;
		}
		if (openText != null)
		{
			for (int i = 0; i < openText.Length; i++)
			{
				openText[i].SetActive(i == _tournamentType);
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
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.TOURNAMENT_OPEN);
		}

		yield return new WaitForSeconds(FADE_TIME + SHOW_TIME);

		// タップで閉じる
		if (_isWaitTouch)
		{
			while (!SingletonCustom<TouchManager>.Instance.CheckTouchDown(0))
			{
				yield return null;
			}
		}

		if (fade != null)
		{
			Fade(fade, 0.0f, FADE_TIME);
		}

		yield return new WaitForSeconds(FADE_TIME);

		if (root != null)
		{
			root.SetActive(false);
		}
		isPlay = false;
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
