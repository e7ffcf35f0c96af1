/*
 * Shows a picker dialog for one profile field (ADDRESS, TACTICS or ACHIEVELINK);
 * OnlineProfileUser.ShowList creates it and wires it up. Show selects the field from its index,
 * checks edit permission for ADDRESS, sets the title, fills the list and grows the dialog open. A
 * click on an entry goes to ClickList, which stores the pick through OnlineProfileUser and then
 * closes the dialog. Hide shrinks the dialog, and HideInvoke turns profile-screen input back on
 * and destroys this instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineProfileList : MonoBehaviour
{
	public enum LIST_TYPE
	{
		ADDRESS,
		TACTICS,
		ACHIEVELINK
	}
	public LIST_TYPE StateType;
	public Color[] ProfileColor;
	[SerializeField] public Scene_Online sceneOnline;
	public OnlineProfile                 onlineProfile;
	public OnlineProfileUser             onlineProfileUser;
	/// <summary>
	/// Titles are read by list-type index, so their order must follow LIST_TYPE: ADDRESS, TACTICS,
	/// ACHIEVELINK.
	/// </summary>
	private string[] titleList          = { "出身地を選んでください", "作戦を選んでください", "助詞を選んでください", }; 
	[SerializeField] public ScrollRect scrollRect;
	
	[SerializeField] private GameObject            dialog;
	[SerializeField] private GameObject            Frame;
	[SerializeField] private OnlineSetProfileList  profileList;
	[SerializeField] private Text                  titleText;

	void Start () 
	{
	}

	public void Show( int index)
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON ); 
		// Input on the profile screen is turned off while the picker is up, and HideInvoke turns
		// it back on.
		onlineProfile.Interactable( false );

		StateType = (LIST_TYPE)index;
		// Only ADDRESS is gated by the edit permission; TACTICS and ACHIEVELINK open whatever
		// GetEditOkFlg returns.
		if( StateType != LIST_TYPE.TACTICS )
		{
			if( StateType != LIST_TYPE.ACHIEVELINK )
			{
				if( !onlineProfile.GetEditOkFlg() )
				{
					sceneOnline.editableDialog.Show( OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_NO );
					return;
				}
			}
		}

		Frame.SetActive( true );
		// index must be 0 to 2, the range of LIST_TYPE, or the titleList lookup throws here.
		titleText.text = titleList[index];

		profileList.SetListType( (LIST_TYPE)index, onlineProfileUser );

		dialog.SetActive( true );
		// Width starts at zero so the dialog grows open horizontally to full scale over 0.2
		// seconds.
		dialog.transform.localScale = new Vector3( 0, dialog.transform.localScale.y, dialog.transform.localScale.z );
		iTween.ScaleTo( dialog, iTween.Hash( "x", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad ) );


		int selectIndex = 0;
		int listSize = 0;
		if( StateType == LIST_TYPE.ADDRESS )
		{
			selectIndex = onlineProfileUser.address;
			listSize = OnlineUserData.AddressList.Length;
		}
		if( StateType == LIST_TYPE.TACTICS )
		{
			selectIndex = onlineProfileUser.tactics;
			listSize = OnlineUserData.TacticsList.Length;
		}
		if( StateType == LIST_TYPE.ACHIEVELINK )
		{
			selectIndex = onlineProfileUser.achievelink;
			listSize = OnlineUserData.AchiveLinkList.Length;
		}

		float selectPosition = ( selectIndex * 80f ) + 80f;
		float lastPosition = ( 80f * listSize ) - 710f;

		if( selectPosition > lastPosition )
		{
			selectPosition = lastPosition;
		}

		if( selectPosition > 710f )
		{
			selectPosition += 355f;
		}
		Debug.Log( "profileList.transform.localPosition" + profileList.transform.localPosition );
	}
	void ShowInvoke()
	{
		dialog.transform.localScale = new Vector3( 0, dialog.transform.localScale.y, dialog.transform.localScale.z );
		iTween.ScaleTo( dialog, iTween.Hash( "x", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad ) );
		dialog.SetActive( true ); 
	}
	public void Hide()
	{
		// The click sound plays at most once per 0.2 seconds; OnlineProfileUser.Update counts
		// seInterval down.
		if (onlineProfileUser.seInterval <= 0)
		{
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0, 1, 1, 0, false );
			onlineProfileUser.seInterval = 0.2f;
		}
		iTween.ScaleTo( dialog, iTween.Hash( "x", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad ) );

		Frame.SetActive( false );
		// The 0.3 second delay outlasts the 0.2 second shrink, so the dialog closes visibly before
		// it is switched off.
		Invoke("HideInvoke", 0.3f);
	}
	public void HideInvoke()
	{
		dialog.SetActive( false );
		onlineProfile.Interactable( true );

		// Each picker is a fresh instance from OnlineProfileUser.ShowList, so it is destroyed
		// rather than kept.
		Destroy( gameObject );
	}

	public void ClickList( int index)
	{
		// The setters clamp an out-of-range index to 0 and save it to PlayerPrefs before the
		// dialog closes.
		if( StateType == LIST_TYPE.ADDRESS )
		{
			onlineProfileUser.SetAddrress( index );
		}
		if( StateType == LIST_TYPE.TACTICS )
		{
			onlineProfileUser.SetTactics( index );
		}
		if( StateType == LIST_TYPE.ACHIEVELINK )
		{
			onlineProfileUser.SetAchieveLink( index );
		}
		Hide();
	}
}
