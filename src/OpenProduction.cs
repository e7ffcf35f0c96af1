/*
 * Plays the tournament-opening banner through ProductionBase. The headline text is set, and only
 * the "open" object whose index matches the tournament type is active. isPlay is true from the
 * Play call until the sequence's end callback runs.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// トーナメントの開催演出。大会名と大会の種類ごとの「開催」文字を出し、時間が経つか
/// （_isWaitTouchの時は）タップされたら消える。再生中はIsPlayがtrue。
/// </summary>
public class OpenProduction : ProductionBase
{
	[SerializeField, Header("大会名")]
	TextMeshPro headlineText;
	[SerializeField, Header("開催文字（大会の種類順）")]
	GameObject[] openText;

	// 表示時間
	const float SHOW_TIME = 2.0f;

	bool isPlay;

	/// <summary>
	/// _delay秒後に再生する。_tournamentTypeはGameSaveData.TournamentTypeの値、
	/// _isWaitTouchなら表示のあとタップされるまで待つ
	/// </summary>
	public void Play(float _delay, string _headline, int _tournamentType, bool _isWaitTouch)
	{
		isPlay = true;
		// Cancels any earlier run, so an old sequence cannot clear isPlay while this one is still
		// showing.
		StopAllCoroutines();
		StartCoroutine(_Production(_delay, SHOW_TIME, AudioManager.SE_INDEX.TOURNAMENT_OPEN,
			() => SetText(_headline, _tournamentType),
			() => isPlay = false,
			_isWaitTouch));
	}

	/// <summary>
	/// 再生中か
	/// </summary>
	public bool IsPlay()
	{
		return isPlay;
	}

	void SetText(string _headline, int _tournamentType)
	{
		if (headlineText != null)
		{
			headlineText.text = _headline;
		}
		if (openText != null)
		{
			for (int i = 0; i < openText.Length; i++)
			{
				// If _tournamentType is outside the array's range, every open object is hidden.
				openText[i].SetActive(i == _tournamentType);
			}
		}
	}
}
