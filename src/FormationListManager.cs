using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// フォーメーションデータ管理
/// </summary>
public class FormationListManager : SingletonCustom<FormationListManager>
{
	/// <summary>
	/// フォーメーションデータリスト（番号順）
	/// </summary>
	[SerializeField, Header("フォーメーションデータリスト")]
	public List<FormationData> formationList = new List<FormationData>();

	/// <summary>
	/// 選択画面での並び順
	/// </summary>
	private int[] selectFormationOrder = null;

	/// <summary>
	/// フォーメーションの数
	/// </summary>
	public int GetNum()
	{
		return formationList.Count;
	}

	/// <summary>
	/// フォーメーションデータを取得
	/// </summary>
	/// <param name="_no">フォーメーション番号</param>
	public FormationData GetData(int _no)
	{
		// 範囲外はエラーを出して 0 番
		if (_no >= GetNum())
		{
			Debug.LogError("フォーメーション番号が存在しません！ --> " + _no);
			_no = 0;
		}
		return formationList[_no];
	}

	/// <summary>
	/// フォーメーション名を取得
	/// </summary>
	/// <param name="_no">フォーメーション番号</param>
	public string GetName(int _no)
	{
		return GetData(_no).name;
	}

	/// <summary>
	/// 選手の泳法と配置を取得
	/// </summary>
	/// <param name="_no">フォーメーション番号</param>
	public PlayerData[] GetPlayerData(int _no)
	{
		return GetData(_no).playerData;
	}

	/// <summary>
	/// 選択画面での並び順（フォーメーション番号の配列）。番号順で、一度作って使い回す
	/// </summary>
	public int[] GetSelectFormationOrder()
	{
		if (selectFormationOrder == null || selectFormationOrder.Length == 0)
		{
			selectFormationOrder = new int[formationList.Count];
			for (int i = 0; i < selectFormationOrder.Length; i++)
			{
				selectFormationOrder[i] = i;
			}
		}
		return selectFormationOrder;
	}
}
