/*
 * Shows the tournament reward dialog: reward points, the national victory count and preview models
 * of uniforms, with a tap target that steps through extra pages. Start spawns a CharaUniform under
 * each of two sets of anchors, one per key of UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM. Open picks the
 * panel from the tournament type and help flag, and for a national result decides whether to offer
 * a uniform-unlock page. It records that in PlayerPrefs, so each unlock page is offered once.
 * ClickPageChange then swaps panels using isHelp and pageNo, and CloseComp, wired in Awake, hides
 * the light and tap target when the dialog closes.
 */
using System;
using UnityEngine;

public class TournamentRewardDialog : SimpleDialogBase
{
	[Serializable]
	public struct PageObj
	{
		public GameObject[] page;
	}

	[SerializeField]
	[Header("ページオブジェクト")]
	private PageObj[] pageObjList;

	[SerializeField]
	[Header("ダイアログリスト")]
	private GameObject[] dialogList;

	[SerializeField]
	[Header("light")]
	private Light light;

	[SerializeField]
	[Header("ページ切り替えタッチ")]
	private GameObject pageChange;

	/// <summary>
	/// Next page to show in ClickPageChange. Open sets it to choose which unlock page appears
	/// first.
	/// </summary>
	private int pageNo;

	[SerializeField]
	[Header("ポイントテキスト")]
	private TMPro.TextMeshPro[] pointText;

	[SerializeField]
	[Header("全国大会優勝回数")]
	private TMPro.TextMeshPro[] tournamentVictoryNumText;

	[SerializeField]
	[Header("キャラアンカー")]
	private Transform[] charaAnchors;

	private CharaUniform[] charaUniforms;

	[SerializeField]
	[Header("キャラアンカー2")]
	private Transform[] charaAnchors2;

	private CharaUniform[] charaUniforms2;

	/// <summary>
	/// Indexed by the tournament type's integer value in Open, so only types with values 0 to 2
	/// have a reward.
	/// </summary>
	public static readonly int[] REWARD_POINT = new int[3] { 1000, 1500, 3000 };

	private bool isHelp;

	private string PREF_UNIFORM_GET_DIALOG = "PREF_UNIFORM_GET_DIALOG";

	private void SetUniformGetDialog(int _uniformNo)
	{
		// The key joins the prefix and the uniform number, for example
		// "PREF_UNIFORM_GET_DIALOG_38". Storing 1 marks that uniform's unlock page as already
		// offered.
		PlayerPrefs.SetInt(PREF_UNIFORM_GET_DIALOG + "_" + _uniformNo, 1);
	}

	private bool IsUniformGetDialog(int _uniformNo)
	{
		// An unset key reads as 0, so a uniform counts as not yet offered until
		// SetUniformGetDialog runs for it.
		return PlayerPrefs.GetInt(PREF_UNIFORM_GET_DIALOG + "_" + _uniformNo) == 1;
	}

	private void Awake()
	{
		base.OnCloseComplete = CloseComp;
	}

	private void Start()
	{
		charaUniforms = new CharaUniform[charaAnchors.Length];
		charaUniforms2 = new CharaUniform[charaAnchors2.Length];
		// Spawns no models unless there is exactly one anchor per uniform entry, because anchor i
		// shows uniform key i.
		if (charaUniforms.Length != GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM.Count)
		{
			return;
		}
		int[] array = new int[charaUniforms.Length];
		// Keys are copied in the collection's enumeration order, and Open relies on the same order
		// for array[0] and array[1].
		GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM.Keys.CopyTo(array, 0);
		// The models take the gender of school entry 0 in the tournament's own-side data.
		bool isFemale = SchoolData.GetGenderType(0, SchoolData.DataType.TOURNAMENT_OWN) == SchoolData.GenderType.FEMALE;
		for (int i = 0; i < charaUniforms.Length; i++)
		{
			int uniformNo = array[i];
			ChangeCharaMaterial(charaUniforms[i], charaAnchors[i], uniformNo, isFemale);
			ChangeCharaMaterial(charaUniforms2[i], charaAnchors2[i], uniformNo, isFemale);
		}
	}

	public void ChangeCharaMaterial(CharaUniform _chara, Transform _anchbor, int _uniformNo, bool _isFemale)
	{
		// With no model given, it loads the uniform prefab, creates it as a child of the anchor at
		// the anchor's position, and resets its local scale.
		if (_chara == null)
		{
			_chara = UnityEngine.Object.Instantiate((GameObject)Resources.Load(ResourceName.CHARA_UNIFORM), _anchbor.position, Quaternion.identity, _anchbor).GetComponent<CharaUniform>();
			_chara.transform.SetLocalScale(1f, 1f, 1f);
		}
		_chara.SetUniform(_uniformNo, _isFemale, false, false, 0);
	}

	public void Open(GameSaveData.TournamentType _type, bool _help = true)
	{
		isHelp = _help;
		pageNo = 0;
		// Prefectural and regional results share panels 0 (help) and 2. National results use
		// panels 1 and 3.
		switch (_type)
		{
		case GameSaveData.TournamentType.PREFECTURAL_COMPE:
			if (isHelp)
			{
				SetDialog(dialogList[0]);
			}
			else
			{
				SetDialog(dialogList[2]);
			}
			break;
		case GameSaveData.TournamentType.REGIONAL_COMPE:
			if (isHelp)
			{
				SetDialog(dialogList[0]);
			}
			else
			{
				SetDialog(dialogList[2]);
			}
			break;
		case GameSaveData.TournamentType.NATIONAL_COMPE:
		{
			if (isHelp)
			{
				SetDialog(dialogList[1]);
				// In help mode the national panel always offers page turning through
				// pageObjList[0].
				pageChange.SetActive(true);
				break;
			}
			SetDialog(dialogList[3]);
			int[] array = new int[GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM.Count];
			GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM.Keys.CopyTo(array, 0);
			// The first uniform is checked before the second. If both are newly reached, only the
			// first is offered now and marked, so the second waits for a later Open.
			if (GameSaveData.GetTournamentVictoryNum(GameSaveData.TournamentType.NATIONAL_COMPE) >= GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM[array[0]] && !IsUniformGetDialog(array[0]))
			{
				SetUniformGetDialog(array[0]);
				pageNo = 0;
				pageChange.SetActive(true);
			}
			else if (GameSaveData.GetTournamentVictoryNum(GameSaveData.TournamentType.NATIONAL_COMPE) >= GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM[array[1]] && !IsUniformGetDialog(array[1]))
			{
				pageNo = 1;
				SetUniformGetDialog(array[1]);
				pageChange.SetActive(true);
			}
			break;
		}
		}
		for (int i = 0; i < pointText.Length; i++)
		{
			// Example: a type with value 2 shows "3000P".
			pointText[i].text = REWARD_POINT[(int)_type] + "P";
		}
		light.gameObject.SetActive(true);
		for (int j = 0; j < tournamentVictoryNumText.Length; j++)
		{
			tournamentVictoryNumText[j].text = GameSaveData.GetTournamentVictoryNum(GameSaveData.TournamentType.NATIONAL_COMPE) + "回";
		}
		Open();
	}

	public void CloseComp()
	{
		light.gameObject.SetActive(false);
		pageChange.SetActive(false);
	}

	/// <summary>
	/// Taps are ignored while the dialog is animating. Each shown page is scaled to 1, because a
	/// page may start at another scale.
	/// </summary>
	public void ClickPageChange()
	{
		if (IsDialogAnimation)
		{
			return;
		}
		if (isHelp)
		{
			GetDialog().SetActive(false);
			SetDialog(pageObjList[0].page[pageNo]);
			pageObjList[0].page[pageNo].transform.SetLocalScale(1f, 1f, 1f);
			GetDialog().SetActive(true);
			pageNo++;
			// Example: with three help pages, taps show pages 0, 1 and 2, and the third tap hides
			// the tap target.
			if (pageNo >= pageObjList[0].page.Length)
			{
				pageChange.SetActive(false);
			}
		}
		else
		{
			if (!pageChange.activeSelf)
			{
				return;
			}
			if (pageNo == 0)
			{
				GetDialog().SetActive(false);
				SetDialog(pageObjList[1].page[0]);
				pageObjList[1].page[0].transform.SetLocalScale(1f, 1f, 1f);
				GetDialog().SetActive(true);
				// The second unlock page is allowed only when the national victory count also
				// reaches the threshold for entry key 38. Otherwise the tap target is hidden after
				// the first page.
				if (GameSaveData.GetTournamentVictoryNum(GameSaveData.TournamentType.NATIONAL_COMPE) >= GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM[38])
				{
					pageNo++;
				}
				else
				{
					pageChange.SetActive(false);
				}
				return;
			}
			// Reached when pageNo is 1, set either here or by Open. It shows the second unlock
			// page and ends page turning.
			GetDialog().SetActive(false);
			SetDialog(pageObjList[1].page[1]);
			pageObjList[1].page[1].transform.SetLocalScale(1f, 1f, 1f);
			GetDialog().SetActive(true);
			pageChange.SetActive(false);
		}
	}
}
