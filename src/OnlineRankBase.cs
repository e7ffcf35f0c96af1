/*
 * Fills and drives one row of the ranking list. SetData writes the rank, name and score and picks
 * a medal image for the top three. Update keeps the frame sprite matching whether the row is the
 * player's own. Click opens the user detail through onlineDailyRanking unless another panel is
 * showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineRankBase : MonoBehaviour 
{
	[SerializeField] private Image imageFrame;
	[SerializeField] private Text numText;
	[SerializeField] private Text nameText;
	[SerializeField] private Text scoreText;
	[SerializeField] private Image numImage;
	[SerializeField] private Sprite gold;
	[SerializeField] private Sprite silver;
	[SerializeField] private Sprite bronze;
	[SerializeField] private OnlineDailyRanking onlineDailyRanking;

	[SerializeField] private Sprite myImageFrame;
	[SerializeField] private Sprite otherImageFrame;

	private int number;
	private int index;
	bool MyFlg = false;

	public void SetData( int ind, int num, string name, bool myFlg, int win, double score )
	{
		index = ind;
		numText.text = num + "位";
		// Three-digit ranks such as 100 get the smaller font.
		if(num >= 100)
		{
			numText.fontSize = 30;
		}
		else
		{
			numText.fontSize = 37;
		}
		nameText.text = name;

		switch(onlineDailyRanking.GetRankType())
		{
		case NiftyNetwork.RANKING_KIND.WIN:
			scoreText.text = win + "勝";
			break;
		case NiftyNetwork.RANKING_KIND.SCORE_RATE:
			// One decimal place: a score of 12.345 shows as 12.3; other ranking kinds leave the
			// text unchanged.
			scoreText.text = string.Format("{0:f1}",score) + "点";
			break;
		}

		// num is 1-based, so number is 0 for first place; 0, 1 and 2 swap the text for gold,
		// silver and bronze.
		number = num-1;
		if(number == 0 || number == 1 || number == 2)
		{
			numText.gameObject.SetActive( false );
			numImage.gameObject.SetActive( true );
			if(number == 0)
			{
			numImage.sprite = gold;
				numImage.rectTransform.localScale = Vector3.one;
			}
			if(number == 1)
			{
				numImage.sprite = silver;
				numImage.rectTransform.localScale = Vector3.one;
			}
			if(number == 2)
			{
				numImage.sprite = bronze;
				numImage.rectTransform.localScale = Vector3.one;
			}
			
		}
		else
		{
			numText.gameObject.SetActive( true );
			numImage.gameObject.SetActive( false );
		}

		if( myFlg )
		{
			imageFrame.sprite = myImageFrame;
		}
		MyFlg = myFlg;
	}
	void Update()
	{
		// Enforced every frame, so the frame reflects MyFlg even if something else changes the
		// sprite.
		if( MyFlg )
		{
			if( imageFrame.sprite != myImageFrame )
			{
				imageFrame.sprite = myImageFrame;
			}
		}
		else
		{
			if( imageFrame.sprite != otherImageFrame )
			{
				imageFrame.sprite = otherImageFrame;
			}
		}
	}

	public void Click()
	{
		// Clicks are ignored while the user panel, the help or the reward list is showing.
		if ( onlineDailyRanking.user.showFlg )
		{
			return;
		}
		if( onlineDailyRanking.IsShowHelp() )
		{
			return;
		}
		if( onlineDailyRanking.IsShowRankingRewardList() )
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON ); 
		// Passes the row's index and its 0-based rank.
		onlineDailyRanking.ShowUser( index, number);
	}
}
