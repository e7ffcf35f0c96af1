using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// MonoBehaviour に共通の便利処理を足した基底クラス (SingletonCustom / SimpleEffect / StateBaseClass の親)
/// </summary>
public class MonoBehaviourExtension : MonoBehaviour
{
	/// <summary>
	/// _time 秒後に _act を実行する (コルーチン。Time.timeScale の影響を受ける)
	/// </summary>
	/// <param name="_time">待ち時間（秒）</param>
	/// <param name="_act">実行する処理</param>
	public void WaitAfterExec(float _time, Action _act)
	{
		StartCoroutine(WaitAfterExecCoroutine(_time, _act));
	}

	/// <summary>
	/// 待ってから実行する本体。オブジェクトが非アクティブになるとコルーチンごと止まる
	/// </summary>
	private IEnumerator WaitAfterExecCoroutine(float _time, Action _act)
	{
		if (_time > 0.0f)
		{
			yield return new WaitForSeconds(_time);
		}
		if (_act != null)
		{
			_act();
		}
	}
}
