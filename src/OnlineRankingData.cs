/*
 * Fills one row of an online ranking list. SetData shows the zero-based rank plus one followed by
 * 位, and takes the row's label from the OnlineUserData list that matches the serialized ChartType.
 * It then sets an up, down or equal sprite. Start blanks both texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineRankingData : MonoBehaviour
{
	public enum RANK_TYPE
	{
		UP	,
		DOWN,
		EQUAL,
	}
	[SerializeField]
	private	OnlineChart.CHART_TYPE			ChartType;

	[SerializeField]
	private	Text							rankText;
	[SerializeField]
	private	Text							itemText;

	[SerializeField]
	private	Image							rankImage;
	[SerializeField]
	private Image							backImage;
	[SerializeField]
	private	Sprite							upSprite;
	[SerializeField]
	private	Sprite							downSprite;
	[SerializeField]
	private	Sprite							equalSprite;

	private void Start()
	{
		rankText.text="";
		itemText.text="";
	}

	public	void	SetData(int rank,int item,Color color,RANK_TYPE type)
	{
		var rankNum=rank+1;
		rankText.text=rankNum+"位";

		if(ChartType==OnlineChart.CHART_TYPE.ADDRESS)
		{
			// An item index past the end of the list falls back to entry 0, so an unknown value
			// shows the first label instead of throwing.
			if(OnlineUserData.AddressList.Length<=item)
			{
				item=0;
			}
			itemText.text=OnlineUserData.AddressList[item];
		}
		if(ChartType==OnlineChart.CHART_TYPE.CLUB)
		{
			if(OnlineUserData.ClubList.Length<=item)
			{
				item=0;
			}
			itemText.text=OnlineUserData.ClubList[item];
		}
		if(ChartType==OnlineChart.CHART_TYPE.SUBJECT)
		{
			if(OnlineUserData.SubjectList.Length<=item)
			{
				item=0;
			}
			itemText.text=OnlineUserData.SubjectList[item];
		}
		
		rankImage.color=new Color(1,1,1,1);
		if(type==RANK_TYPE.UP)
		{
			rankImage.sprite=upSprite;
		}
		else if(type==RANK_TYPE.DOWN)
		{
			rankImage.sprite=downSprite;
		}
		else
		{
			rankImage.sprite=equalSprite;
		}
	}

}
