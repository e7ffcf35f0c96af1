/*
 * Pops up one dialog from a serialized array and later closes them all. ShowInvoke activates the
 * entry indexed by dialogType and scales it from zero to full size over 0.2 seconds. Hide shrinks
 * it, hides Frame and, through Invoke, runs HideInvoke to deactivate every entry.
 */
using UnityEngine;

public class OnlineRankingDialog : MonoBehaviour
{
	[SerializeField]
	private	GameObject[]		dialog;
	[SerializeField]
	private	UnityEngine.UI.Text			message;
	[SerializeField]
	private	GameObject			Frame;

	public enum DIALOG_TYPE
	{
        RANKING_OPEN,
	}
	public DIALOG_TYPE dialogType=DIALOG_TYPE.RANKING_OPEN;

	private void Start()
	{

	}
	
	public	void	Show(DIALOG_TYPE type)
	{
	
	}
	
	public	void	ShowInvoke()
	{
		dialog[(int)dialogType].SetActive(true);

      
        // Only x and y are zeroed and tweened; z keeps its current value.
        dialog[(int)dialogType].transform.localScale=new Vector3(0,0,dialog[(int)dialogType].transform.localScale.z);

        iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
	}
	
	public	void	ClickHide()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		Hide();

	}

	public	void	Hide()
	{
	

      	iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

        Frame.SetActive(false);
		// The 0.3 second delay outlasts the 0.2 second shrink, so the objects are deactivated only
		// after the animation ends.
		Invoke("HideInvoke",0.3f);
	}
	public	void	HideInvoke()
	{
		for(int i=0;i<dialog.Length;++i)
		{
			dialog[i].SetActive(false);
		}
	}
}
