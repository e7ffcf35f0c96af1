using System;
using UnityEngine;
using TMPro;

/// <summary>
/// トーナメントの対戦開始演出。「N回戦 第M試合」と両校の名前を出し、終わったらコールバックを呼ぶ。
/// </summary>
public class BattleStartProduction : ProductionBase
{
	[SerializeField, Header("試合テキスト")]
	TextMeshPro battleText;
	[SerializeField, Header("学校名（ベンチ順）")]
	TextMeshPro[] schoolNameText;
	[SerializeField, Header("自分の学校の印（ベンチ順）")]
	GameObject[] ownMark;

	// 表示時間
	const float SHOW_TIME = 2.5f;

	Action onEnd;

	/// <summary>
	/// _delay秒後に再生し、終わったら_onEndを呼ぶ。
	/// _battleNumは回戦、_battleNoはその回戦の試合番号（どちらも1から）、
	/// 学校名はベンチ順、_benchNoは自分の学校のベンチ
	/// </summary>
	public void Play(int _battleNum, int _battleNo, string _schoolName0, string _schoolName1, int _benchNo, float _delay, Action _onEnd)
	{
		onEnd = _onEnd;
		StartCoroutine(_Production(_delay, SHOW_TIME, AudioManager.SE_INDEX.ONLINE_VS,
			() => SetText(_battleNum, _battleNo, _schoolName0, _schoolName1, _benchNo),
			() => onEnd?.Invoke()));
	}

	void SetText(int _battleNum, int _battleNo, string _schoolName0, string _schoolName1, int _benchNo)
	{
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
	}
}
