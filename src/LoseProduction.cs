/*
 * Plays a lose banner for a tournament match. SetData stores the round, match number and school
 * name and arms a one-shot flag. Play consumes that flag and runs the shared ProductionBase
 * sequence with SetText as the content step and the callback at the end. A Play with no SetData
 * since the last one does nothing, and its callback is never called.
 */
using System;
using UnityEngine;
using TMPro;

/// <summary>
/// トーナメントの敗退演出。SetDataで敗退した試合を受け取った時だけPlayで再生し、
/// 終わったらコールバックを呼ぶ（SetDataが無ければPlayは何もしない）。
/// </summary>
public class LoseProduction : ProductionBase
{
	[SerializeField, Header("試合テキスト")]
	TextMeshPro battleText;
	[SerializeField, Header("学校名")]
	TextMeshPro schoolNameText;

	// 表示時間
	const float SHOW_TIME = 2.5f;

	// 再生するデータがあるか
	bool isSetData;
	int battleNum;
	int battleNo;
	string schoolName;

	Action onEnd;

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
		// The flag is cleared up front, so each SetData gives exactly one playback.
		isSetData = false;

		onEnd = _onEnd;
		// The end lambda reads the onEnd field when the sequence finishes, not when Play is
		// called.
		StartCoroutine(_Production(_delay, SHOW_TIME, AudioManager.SE_INDEX.LOSE, SetText, () => onEnd?.Invoke()));
	}

	void SetText()
	{
		if (battleText != null)
		{
			battleText.text = battleNum + "回戦　第" + battleNo + "試合";
		}
		if (schoolNameText != null)
		{
			schoolNameText.text = schoolName + "　敗退";
		}
	}
}
