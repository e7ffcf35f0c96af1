/*
 * A paged help dialog opens with a scale-up tween and shows one page set, chosen by dialog type.
 * Each later Hide call moves to the next page until the last one, which closes the dialog. A 0.4 s
 * cooldown in Interval, counted down in Update, stops Show and ClickHide from firing again while
 * the open or close animation is still running.
 */
using UnityEngine;

public class OnlineHelpDialog : MonoBehaviour
{
	public enum DIALOG_TYPE
	{
		HELP_PROFILE = 0,
		HELP_MAIN = 1,
		HELP_RANKING = 2
	}

	public DIALOG_TYPE dialogType;

	[SerializeField]
	private OnlineProfile onlineProfile;

	[SerializeField]
	private GameObject[] dialog;

	[SerializeField]
	private GameObject[] profilePage;

	[SerializeField]
	private GameObject[] mainPage;

	[SerializeField]
	private GameObject[] rankingPage;

	[SerializeField]
	private GameObject Frame;

	public bool showFlg;

	/// <summary>
	/// Cooldown in seconds. Show and ClickHide do nothing while it is above zero. Update lowers it
	/// each frame and clamps it to 0 once it runs out.
	/// </summary>
	private float Interval;

	/// <summary>
	/// Index of the last page of the active set: its length minus 1. For example, a three-page
	/// profile set gives maxPage 2.
	/// </summary>
	private int maxPage;

	private int page;

	private void Start()
	{
	}

	private void Update()
	{
		if (Interval > 0f)
		{
			Interval -= Time.deltaTime;
		}
		else
		{
			Interval = 0f;
		}
	}

	/// <summary>
	/// All three page sets are hidden first, so a page left over from an earlier dialog type never
	/// stays visible. The chosen set must have at least one page, because page 0 is activated
	/// without a length check.
	/// </summary>
	public void Show(DIALOG_TYPE type)
	{
		if (!(Interval > 0f))
		{
			showFlg = true;
			Interval = 0.4f;
			dialogType = type;
			page = 0;
			for (int i = 0; i < profilePage.Length; i++)
			{
				profilePage[i].SetActive(false);
			}
			for (int j = 0; j < mainPage.Length; j++)
			{
				mainPage[j].SetActive(false);
			}
			for (int k = 0; k < rankingPage.Length; k++)
			{
				rankingPage[k].SetActive(false);
			}
			if (dialogType == DIALOG_TYPE.HELP_PROFILE)
			{
				maxPage = profilePage.Length - 1;
				profilePage[page].SetActive(true);
			}
			if (dialogType == DIALOG_TYPE.HELP_MAIN)
			{
				maxPage = mainPage.Length - 1;
				mainPage[page].SetActive(true);
			}
			if (dialogType == DIALOG_TYPE.HELP_RANKING)
			{
				maxPage = rankingPage.Length - 1;
				rankingPage[page].SetActive(true);
			}
			Frame.SetActive(true);
			ShowInvoke();
		}
	}

	/// <summary>
	/// The dialog array is indexed by the enum's integer value, so its Inspector order must be
	/// profile, main, ranking. The dialog starts at zero x/y scale and grows to 1 over 0.2 s.
	/// </summary>
	public void ShowInvoke()
	{
		dialog[(int)dialogType].SetActive(true);
		dialog[(int)dialogType].transform.localScale = new Vector3(0f, 0f, dialog[(int)dialogType].transform.localScale.z);
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
	}

	public void ClickHide()
	{
		if (!(Interval > 0f))
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
			Hide();
		}
	}

	/// <summary>
	/// Hide works as "next page" until the last page is reached. With maxPage 2, the first two
	/// calls show pages 1 and 2, and the third call closes the dialog. Unlike ClickHide, it does
	/// not check the cooldown.
	/// </summary>
	public void Hide()
	{
		if (page >= maxPage)
		{
			showFlg = false;
			Interval = 0.4f;
			Frame.SetActive(false);
			iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
			// The 0.3 s delay runs past the 0.2 s shrink tween, so the dialogs are deactivated
			// only after they have visibly scaled down.
			Invoke("HideInvoke", 0.3f);
			onlineProfile.Interactable(true);
			return;
		}
		for (int i = 0; i < profilePage.Length; i++)
		{
			profilePage[i].SetActive(false);
		}
		for (int j = 0; j < mainPage.Length; j++)
		{
			mainPage[j].SetActive(false);
		}
		for (int k = 0; k < rankingPage.Length; k++)
		{
			rankingPage[k].SetActive(false);
		}
		page++;
		if (dialogType == DIALOG_TYPE.HELP_PROFILE)
		{
			profilePage[page].SetActive(true);
		}
		if (dialogType == DIALOG_TYPE.HELP_MAIN)
		{
			mainPage[page].SetActive(true);
		}
		if (dialogType == DIALOG_TYPE.HELP_RANKING)
		{
			rankingPage[page].SetActive(true);
		}
	}

	/// <summary>
	/// Deactivates every dialog, not only the current type, so no dialog can stay active after
	/// closing.
	/// </summary>
	public void HideInvoke()
	{
		for (int i = 0; i < dialog.Length; i++)
		{
			dialog[i].SetActive(false);
		}
	}
}
