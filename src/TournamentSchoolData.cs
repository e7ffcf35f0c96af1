/*
 * Shows one participant slot of a tournament display as a tk2d button with name texts and an info
 * plate. SetData fills or blanks the slot and wires its click to report the slot index. Lose greys
 * the slot at once, or stores a delay for the fade that StartLoseAnimation runs. SetRouletteData
 * and StartRoulette arm a spin that Update advances: the button turns about X, and each turn swaps
 * in names from a supplied list until the count runs out. Then the real name and info text appear
 * and OnStopRoulette receives the name.
 */
using UnityEngine;
using TMPro;

public class TournamentSchoolData : MonoBehaviour
{
	[SerializeField, Header("学校名")]
	TextMeshPro[] schoolNameText;
	string schoolName;

	[SerializeField , Header("ボタン")]
	tk2dButtonController button;
	int btnNo;
	UnityEngine.Events.UnityAction<int> clickCallBack;

	bool loseAnimation;
	float loseAnimationDelay;

	bool isRouletteAnimation;
	string[] rouletteNameList;
	int[] rouletteNoList;
	float rotTime;
	/// <summary>
	/// Length of one turn in rotTime units; rotTime grows by ROULETTE_SPEED per second, so a turn
	/// lasts 0.5 / 1.75, about 0.29 s.
	/// </summary>
	const float ROT_TIME = 0.5f;
	float ROULETTE_SPEED = 1.75f;
	float rotSeTime;
	bool isRouletteChangeName;
	bool isRouletteChangeColor;
	int rouletteNum;
	float ROULETTE_DELAY_TIME;
	float rouletteDelayTime;
	int rouletteNo;
	/// <summary>
	/// Data numbers behind name text 0 and name text 1 during the roulette, compared with the
	/// stored tournament pt number to choose the button texture.
	/// </summary>
	int[] schoolNo = new int[2];

	bool isInit;

	int ownPtNo;

	System.Action<string> OnStopRoulette;


	[SerializeField, Header("情報背景")]
	tk2dSlicedController dataBack;
	[SerializeField, Header("情報テキスト")]
	TextMeshPro dataText;
	string data;

	public void SetData( int _no , string _schoolName , int _prefecturesNo , int _rank , System.Action<int> _clickCallBack , System.Action<string> _OnStopRoulette , bool _own , bool _init , GameSaveData.TournamentType _tournamentType )
	{
		btnNo = _no;
		schoolName = _schoolName;

		for( int i = 0 ; i < schoolNameText.Length ; i ++ )
		{
			// With _init the names are blanked and the plain texture is used, whatever _own says.
			if( !_init )
				schoolNameText[i].text = schoolName;
			else
				schoolNameText[i].text = "";
		}

		if( !_init )
		{

			if( _own )
				button.TextureName = "underlay38";
			else
				button.TextureName = "underlay37";
		}
		else
		{
			button.TextureName = "underlay37";
		}

		button.RemoveClickEvent();
		// Old listeners are removed first so repeated calls don't stack handlers; the lambda reads
		// the btnNo field at click time.
		button.AddClickEvent( () => { _clickCallBack( btnNo ); } );

		ownPtNo = GameSaveData.GetTournamentPtNo( GameSaveData.TournamentType.MAX );
		for( int i = 0 ; i < schoolNameText.Length ; i ++ )
			schoolNameText[i].color = ColorPalet.white;
		button.Color = ColorPalet.white;
		dataText.color = ColorPalet.white;
		loseAnimation = false;

		isInit = true;

		button.transform.SetEulerAngles( 0f , 0f , 0f );

		OnStopRoulette = _OnStopRoulette;
		// The info plate shows for every type but PREFECTURAL_COMPE; data is only set for the
		// regional and national types.
		dataBack.gameObject.SetActive( _tournamentType != GameSaveData.TournamentType.PREFECTURAL_COMPE );
		if( _tournamentType == GameSaveData.TournamentType.REGIONAL_COMPE )
		{
			data = OnlineUserData.AddressList[_prefecturesNo] + "代表";
		}
		else if( _tournamentType == GameSaveData.TournamentType.NATIONAL_COMPE)
		{
			if( _prefecturesNo == 0)
			{
				data = "北海道東北代表";
			}
			else
			{
				data = GameDataParams.GetRegionalName( _prefecturesNo ) + "代表";
			}
		}

		if( dataBack.gameObject.activeSelf )
		{
			if( _init )
			{
				
				dataBack.DimensionsX = 211;
				dataText.text = "ーーーー";
			}
			else
			{
				dataText.text = data;
				// Plate width follows text length: more than 5 characters gives 332, exactly 5
				// gives 250, fewer gives 211. Update applies the same rule when the roulette
				// stops.
				if( dataText.text.Length > 5 )
				{
					dataBack.DimensionsX = 332;
				}
				else if( dataText.text.Length == 5 )
				{
					dataBack.DimensionsX = 250;
				}
				else
				{
					dataBack.DimensionsX = 211;
				}
			}
		}

	}

	/// <summary>
	/// 参加者が負けたときの反映
	/// </summary>
	/// <param name="_animation">演出をするかどうか</param>
	/// <param name="_delay">演出開始までのディレイ</param>
	public void Lose( bool _animation , float _delay = 0f )
	{
		loseAnimation = _animation;
		loseAnimationDelay = _delay;
		// Without animation the grey is applied now, and on name text 0 only; with animation it
		// waits for StartLoseAnimation.
		if( !loseAnimation )
		{
			schoolNameText[0].color = ColorPalet.gray;
			button.Color = ColorPalet.gray;
			dataText.color = ColorPalet.gray;
		}
	}

	/// <summary>
	/// 負けた参加者の演出開始
	/// </summary>
	public void StartLoseAnimation()
	{
		if( loseAnimation )
		{
			// Each part is reset to white and its running tween stopped, then fades to grey over
			// 0.5 s after the delay stored by Lose.
			schoolNameText[0].color = ColorPalet.white;
			iTween.Stop( schoolNameText[0].gameObject );
			iTween.ColorTo( schoolNameText[0].gameObject , iTween.Hash(
				iTween.PARAM_LIST.COLOR , ColorPalet.gray ,
				iTween.PARAM_LIST.TIME , 0.5f ,
				iTween.PARAM_LIST.DELAY , loseAnimationDelay ) );
			button.Color = ColorPalet.white;
			iTween.Stop( button.gameObject );
			iTween.ColorTo( button.gameObject , iTween.Hash(
				iTween.PARAM_LIST.COLOR , ColorPalet.gray ,
				iTween.PARAM_LIST.TIME , 0.5f ,
				iTween.PARAM_LIST.DELAY , loseAnimationDelay ) );
			dataText.color = ColorPalet.white;
			iTween.Stop( dataText.gameObject );
			iTween.ColorTo( dataText.gameObject , iTween.Hash(
				iTween.PARAM_LIST.COLOR , ColorPalet.gray ,
				iTween.PARAM_LIST.TIME , 0.5f ,
				iTween.PARAM_LIST.DELAY , loseAnimationDelay ) );
		}
	}

	/// <summary>
	/// ルーレットをセット
	/// </summary>
	/// <param name="_rouletteNum">ルーレットを回す回数</param>
	/// <param name="_nameList">ルーレット対象の名前</param>
	/// <param name="_noList">ルーレット対象のデータNo</param>
	public void SetRouletteData( int _ptNo ,string _schoolName, int _rouletteNum , string[] _nameList , int[] _noList )
	{
		rouletteNum = _rouletteNum;
		rouletteNameList = _nameList;
		rouletteNoList = _noList;
		rouletteNo = _ptNo;
		rouletteDelayTime = ROULETTE_DELAY_TIME;
		isRouletteChangeName = false;

		rotTime = 0f;
		isRouletteChangeColor = false;
		// Spin progress is reset and the roulette is left stopped until StartRoulette is called.
		isRouletteAnimation = false;
	}

	public void StartRoulette()
	{
		isRouletteAnimation = true;
	}

	public bool IsRouletteAnimation()
	{
		return isRouletteAnimation;
	}

	public void SetRouletteNameList( int[] _rouletteNoList , string[] _rouletteNameList )
	{
		rouletteNoList = _rouletteNoList;
		rouletteNameList = _rouletteNameList;
	}

	// Update is called once per frame
	void Update()
	{
		if( !isInit )
			return;

		if( isRouletteAnimation )
		{
			rouletteDelayTime -= Time.deltaTime;
			if( rouletteDelayTime > 0f )
				return;
			rotTime += ROULETTE_SPEED * Time.deltaTime;

			// Only slot 7 plays the turn sound, each time rotSeTime reaches half a turn (0.25).
			if( btnNo == 7 )
			{
				rotSeTime += ROULETTE_SPEED * Time.deltaTime;
				if( rotSeTime >= ROT_TIME * 0.5f )
				{
					rotSeTime = 0f;
					SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.SE_TURN_OVER, false );
				}
			}
			// The angle is linear in rotTime: names change at about 0.125 (-90°) and the texture
			// at about 0.375 (-270°), the points where the button is turned 90° from facing.
			button.transform.SetEulerAngles( -360f * ( rotTime / ROT_TIME ) ,0f, 0f);

			if( !isRouletteChangeName )
			{
				

				if( rotTime >= ROT_TIME * 0.25f )
				{
					rouletteNum --;

					// Advances two names per turn, wrapping on the list length. For example, with
					// 8 names and rouletteNo 7, text 0 gets name 1 and text 1 gets name 2.
					rouletteNo = ( rouletteNo + 2 ) % rouletteNameList.Length;
					// On the last count text 0 gets the real name and btnNo, while text 1 and
					// schoolNo[1] keep the previous turn's values.
					if( rouletteNum <= 0 )
					{
						schoolNameText[0].text = schoolName;
						schoolNo[0] = btnNo;
					}
					else
					{
						schoolNameText[0].text = rouletteNameList[rouletteNo];
						schoolNo[0] = rouletteNoList[rouletteNo];
						schoolNameText[1].text = rouletteNameList[ ( rouletteNo + 1 ) % rouletteNameList.Length ];
						schoolNo[1] = rouletteNoList[( rouletteNo + 1 ) % rouletteNoList.Length ];
					}

					if( GameSaveData.GetTournamentPtNo( GameSaveData.TournamentType.MAX ) == schoolNo[ 1 ] )
					{
						button.TextureName = "underlay38";
					}
					else
					{
						button.TextureName = "underlay37";
					}
					isRouletteChangeName = true;
					isRouletteChangeColor = false;


				}
			}
			if( !isRouletteChangeColor && rotTime >= ROT_TIME * 0.75f)
			{
				if( GameSaveData.GetTournamentPtNo( GameSaveData.TournamentType.MAX ) == schoolNo[ 0 ] )
				{
					button.TextureName = "underlay38";
				}
				else
				{
					button.TextureName = "underlay37";
				}
				isRouletteChangeColor = true;
			}

			// A finished turn squares the button and clears the name flag so the next turn swaps
			// again. The roulette ends only when the count is spent and text 0 shows the real
			// name.
			if( rotTime >= ROT_TIME )
			{
				isRouletteChangeName = false;
				rotTime = 0f;
				button.transform.SetEulerAngles( 0f, 0f, 0f);
				if( GameSaveData.GetTournamentPtNo( GameSaveData.TournamentType.MAX ) == schoolNo[ 0 ] )
				{
					button.TextureName = "underlay38";
				}
				else
				{
					button.TextureName = "underlay37";
				}

				if( rouletteNum <= 0 && schoolNameText[0].text == schoolName )
				{
					// The info text is revealed only here, just before OnStopRoulette gets the
					// name.
					if( dataBack.gameObject.activeSelf )
					{
						dataText.text = data;
						if( dataText.text.Length > 5 )
						{
							dataBack.DimensionsX = 332;
						}
						else if( dataText.text.Length == 5 )
						{
							dataBack.DimensionsX = 250;
						}
						else
						{
							dataBack.DimensionsX = 211;
						}
					}

					OnStopRoulette?.Invoke( schoolName );
					isRouletteAnimation = false;
				}

			}

		}
	}

	private void OnDisable()
	{
		// Disabling the object stops any roulette; StartRoulette must be called again after
		// re-enabling.
		isRouletteAnimation = false;
	}
}
