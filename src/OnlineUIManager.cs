/*
 * Drives the online match HUD: a turn banner, two name plates that slide into place, two fading
 * speech bubbles filled with random greetings, and a round cut-in. Start must run first, because
 * it caches the child sprites and allocates the per-bubble arrays that ShowWord, HideWord and
 * Update use. ShowWord arms a bubble, Update counts it down and fades it each frame, and HideWord
 * clears both bubbles at once. ShowRoundCutIn advances a round counter and starts coroutines that
 * scale the round frame open and shut through iTween.
 */
using UnityEngine;
using System.Collections;

public class OnlineUIManager : MonoBehaviour
{
    [SerializeField]
    private GameObject turnCutInObj;

    [SerializeField]
    private GameObject enemyNameObj;

    [SerializeField]
    private GameObject myNameObj;

    [SerializeField]
    private GameObject wordObj;
	
	[SerializeField]
	private GameObject roundCutInObj;
	
	[SerializeField]
	private GameObject finalRoundObj;

	private tk2dSpriteController turnCutInSprite;

    /// <summary>
    /// Bubble objects indexed by player number 0 or 1; wordFlg, wordIntervalTime and wordAlpha are
    /// parallel arrays with the same index.
    /// </summary>
    private GameObject[] wordSprite;

    private bool[] wordFlg;

    private float[] wordIntervalTime;

    /// <summary>
    /// Seconds a bubble stays fully opaque before fading.
    /// </summary>
    private const float WORD_INTERVAL_TIME = 1f;

    private float[] wordAlpha;

    /// <summary>
    /// Alpha lost per second once fading starts, so a full fade takes 0.2 s.
    /// </summary>
    private const float WORD_ALPHA_SPEED = 5f;

	private tk2dSpriteController roundFrameSprite;
	private tk2dSpriteController roundValueSprite;
	private tk2dSpriteController roundTextSprite;
	private tk2dSpriteController roundFinalSprite;

	private TextMesh enemyNameText;
	private TextMesh enemyAchieveNameText;
	private TextMesh myNameText;
	private TextMesh myAchieveNameText;

	/// <summary>
	/// Round that the next ShowRoundCutIn call handles; it counts up to 3 and then stays there.
	/// </summary>
	private int roundCount = 1;


	public struct WORD_DATA
    {
       

		public string word_jp;

        public string word_en;

        public WORD_DATA(string _wordJP, string _wordEN)
        {
            this.word_jp = _wordJP;
            this.word_en = _wordEN;
        }
    }
    /// <summary>
    /// Fourteen greetings; ShowWord draws with Random.Range(0, 14), whose integer upper bound is
    /// exclusive, so entries 0 through 13 can appear.
    /// </summary>
    public static WORD_DATA[] WordData = new WORD_DATA[14] {
        new WORD_DATA("よろしく！", "Hi"),
        new WORD_DATA("勝負！", "Hi"),
        new WORD_DATA("ハロー！", "Hi"),
        new WORD_DATA("わくわく", "Hi"),
        new WORD_DATA("おはよう！", "Hi"),
        new WORD_DATA("勝負だぁ！", "Hi"),
        new WORD_DATA("おはー！", "Hi"),
        new WORD_DATA("(^v^)/", "Hi"),
        new WORD_DATA("こんにちは！", "Hello!"),
        new WORD_DATA("負けないぞ！", "Hello!"),
        new WORD_DATA("お手柔らかに！", "Hello!"),
        new WORD_DATA("勝てるかな？", "Hello!"),
        new WORD_DATA("絶対勝つ！", "Hello!"),
        new WORD_DATA("連戦連勝中！", "Hello!")
    };
    /// <summary>
    /// Children are found by fixed names; if one is missing, Find returns null and the following
    /// GetComponent or gameObject access throws.
    /// </summary>
    void Start()
    {
        this.turnCutInSprite = turnCutInObj.transform.Find("CutIn").GetComponent<tk2dSpriteController>();

        this.wordSprite = new GameObject[2];
        this.wordFlg = new bool[this.wordSprite.Length];
        this.wordIntervalTime = new float[this.wordSprite.Length];
        this.wordAlpha = new float[this.wordSprite.Length];
        for (int l = 0; l < 2; l++)
        {
            this.wordSprite[l] = this.wordObj.transform.Find("WordBubble_" + l).gameObject;
        }
		
		roundFrameSprite = roundCutInObj.transform.Find("RoundFrame").GetComponent<tk2dSpriteController>();
		roundValueSprite = roundFrameSprite.transform.Find("RoundValue").GetComponent<tk2dSpriteController>();
		roundTextSprite = roundFrameSprite.transform.Find("RoundText").GetComponent<tk2dSpriteController>();
		roundFinalSprite = roundFrameSprite.transform.Find("RoundFinal").GetComponent<tk2dSpriteController>();
    }

    /// <summary>
    /// An armed bubble stays fully opaque for 1 s, then fades until its alpha drops below zero and
    /// it is deactivated, about 1.2 s in all. The alpha goes to the bubble sprite in white and to
    /// each child's TextMesh in black, so every child of a bubble needs a TextMesh.
    /// </summary>
    void Update()
    {
        for (int l = 0; l < this.wordSprite.Length; l++)
        {
            if (this.wordFlg[l])
            {
                this.wordIntervalTime[l] -= Time.deltaTime;
                if (this.wordIntervalTime[l] < 0f)
                {
                    this.wordAlpha[l] -= Time.deltaTime * WORD_ALPHA_SPEED;
                    if (this.wordAlpha[l] < 0f)
                    {
                        this.wordFlg[l] = false;
                        this.wordSprite[l].SetActive(false);
                    }
                }
                this.wordSprite[l].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, this.wordAlpha[l]);
                IEnumerator enumerator = this.wordSprite[l].transform.GetEnumerator();
                {
                    while (enumerator.MoveNext())
                    {
                        Transform child = (Transform)enumerator.Current;
                        child.gameObject.GetComponent<TextMesh>().color = new Color(0f, 0f, 0f, this.wordAlpha[l]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Player 1 gets the texture "turn_cutin_1"; when _value is false the player number is ignored.
    /// </summary>
    public void SetActiveTurnCutIn(bool _value, int _playerNo = 0)
    {
        if (_value)
        {
            this.turnCutInSprite.TextureName = "turn_cutin_" + _playerNo;
            this.turnCutInObj.SetActive(true);
        }
        else
        {
            this.turnCutInObj.SetActive(false);
        }
    }

    public void SetTurnCutInAlpha(float _alpha)
    {
        this.turnCutInSprite.ColorA = _alpha;
    }

    /// <summary>
    /// Fills both plates from PlayerPrefs, picks a slide target for each plate from its text
    /// lengths, and tweens the plate to that local x over 1.5 s.
    /// </summary>
    public void SetActivePlayerName(bool _value)
    {
        if (_value)
        {
            this.enemyNameText = this.enemyNameObj.transform.Find("RivalName").GetComponent<TextMesh>();
            this.enemyAchieveNameText = this.enemyNameObj.transform.Find("Achieve").GetComponent<TextMesh>();
            this.myNameText = this.myNameObj.transform.Find("MyName").GetComponent<TextMesh>();
            this.myAchieveNameText = this.myNameObj.transform.Find("Achieve").GetComponent<TextMesh>();

            string rivalName = PlayerPrefs.GetString("PREF_RIVAL_NAME");
            string rivalAchieve = PlayerPrefs.GetString("PREF_RIVAL_ACHIEVE");
            string myName = PlayerPrefs.GetString("PREF_MY_NAME");
            string myAchieve = PlayerPrefs.GetString("PREF_MY_ACHIEVE");
            this.enemyNameText.text = rivalName;
            this.enemyAchieveNameText.text = rivalAchieve;
            enemyNameObj.SetActive(true);

			this.myNameText.text = myName;
            this.myAchieveNameText.text = myAchieve;
            myNameObj.SetActive(true);

			// Each character of the rival name moves the target 260/7 ≈ 37.14 left of 260, e.g. 4
			// characters give 260 - 148.57 ≈ 111.4; fewer than 2 keep 260. The result waits in
			// CalcManager.mCalcFloat while the title target is computed.
			int MAGNIFICATION = 7;
			float enemyNameTargetPos = (260f / MAGNIFICATION);
			if (rivalName.Length >= 2)
			{
				enemyNameTargetPos = 260 - (rivalName.Length * enemyNameTargetPos);
			}
			else
			{
				enemyNameTargetPos = 260;
			}
			CalcManager.mCalcFloat = enemyNameTargetPos;
			
			// Titles use 260/12 ≈ 21.67 per character, e.g. 6 characters give 260 - 130 = 130.
			MAGNIFICATION = 12;
			enemyNameTargetPos = (260f / MAGNIFICATION);
			if (rivalAchieve.Length >= 2)
			{
				enemyNameTargetPos = 260 - (rivalAchieve.Length * enemyNameTargetPos);
			}
			else
			{
				enemyNameTargetPos = 260;
			}

			// The wider line decides: if the name is wider, its saved target is restored and the
			// title is centred on the name's rendered centre x; otherwise the title target stays
			// and the name is centred on the title.
			if (GetTextMeshWidth(enemyNameText) > GetTextMeshWidth(enemyAchieveNameText))
			{
				enemyNameTargetPos = CalcManager.mCalcFloat;	
				enemyAchieveNameText.anchor = TextAnchor.MiddleCenter;
				this.enemyAchieveNameText.transform.SetPositionX(enemyNameText.GetComponent<Renderer>().bounds.center.x);
			}
			else
			{
				this.enemyNameText.anchor = TextAnchor.MiddleCenter;
				this.enemyNameText.transform.SetPositionX(enemyAchieveNameText.GetComponent<Renderer>().bounds.center.x);
			}

			// Mirrored from -250: each name character adds 250/7 ≈ 35.71, e.g. 4 give about
			// -107.1; titles add 250/12 ≈ 20.83.
			MAGNIFICATION = 7;
			float myNameTargetPos = -250f / MAGNIFICATION;
			if (myName.Length >= 2)
			{
				myNameTargetPos = -250 - (myName.Length * myNameTargetPos);
			}
			else
			{
				myNameTargetPos = -250;
			}
			CalcManager.mCalcFloat = myNameTargetPos;
			MAGNIFICATION = 12;
			myNameTargetPos = -250f / MAGNIFICATION;
			if (myAchieve.Length >= 2)
			{
				myNameTargetPos = -250 - (myAchieve.Length * myNameTargetPos);
			}
			else
			{
				myNameTargetPos = -250;
			}

			if (GetTextMeshWidth(myNameText) > GetTextMeshWidth(myAchieveNameText))
			{
				myNameTargetPos = CalcManager.mCalcFloat;
				myAchieveNameText.anchor = TextAnchor.MiddleCenter;
				this.myAchieveNameText.transform.SetPositionX(myNameText.GetComponent<Renderer>().bounds.center.x);
			}
			else
			{
				myNameText.anchor = TextAnchor.MiddleCenter;
				this.myNameText.transform.SetPositionX(myAchieveNameText.GetComponent<Renderer>().bounds.center.x);
			}

			
			// Rival targets are clamped to 0..260 and own targets to -250..-20, e.g. an
			// 8-character rival name gives about -37 and is raised to 0.
			enemyNameTargetPos = (enemyNameTargetPos > 260) ? 260 : enemyNameTargetPos;
			enemyNameTargetPos = (enemyNameTargetPos < 0) ? 0 : enemyNameTargetPos;
			iTween.MoveTo(enemyNameObj, iTween.Hash(iTween.PARAM_LIST.X, enemyNameTargetPos, iTween.PARAM_LIST.TIME, 1.5f, iTween.PARAM_LIST.IS_LOCAL, true));
		
			myNameTargetPos = (myNameTargetPos < -250) ? -250 : myNameTargetPos;
			myNameTargetPos = (myNameTargetPos > -20) ? -20 : myNameTargetPos;
			iTween.MoveTo(myNameObj, iTween.Hash(iTween.PARAM_LIST.X, myNameTargetPos, iTween.PARAM_LIST.TIME, 1.5f, iTween.PARAM_LIST.IS_LOCAL, true));
        }
        else
        {
            this.enemyNameObj.SetActive(false);
            this.myNameObj.SetActive(false);
        }
    }
	
	/// <summary>
	/// Sums the glyph widths of the characters the font resolves (others add nothing), then scales
	/// by characterSize, 0.1 and world x scale; three 20-unit glyphs at size 1 and scale 1 give 6.
	/// </summary>
	public static float GetTextMeshWidth(TextMesh mesh)
	{
		float width = 0;
		string text = mesh.text;

		for (int i =0;i<text.Length;i++)
		{
			var c = text[i];

			// フォント適応
			CharacterInfo info;
			if (mesh.font.GetCharacterInfo(c,out info))    
				width += info.width;
		}
		return width * mesh.characterSize * 0.1f * mesh.transform.lossyScale.x;
	}



	/// <summary>
	/// Resets the timer and alpha so Update restarts the fade, writes an independently drawn
	/// greeting into each child, and pops the bubble open by tweening y scale from 0 to 1 over 0.5
	/// s.
	/// </summary>
	public void ShowWord(int _playerNo)
    {
        this.wordFlg[_playerNo] = true;
        this.wordIntervalTime[_playerNo] = WORD_INTERVAL_TIME;
        this.wordSprite[_playerNo].SetActive(true);
        this.wordAlpha[_playerNo] = 1f;
        IEnumerator enumerator = this.wordSprite[_playerNo].transform.GetEnumerator();
        {
            while (enumerator.MoveNext())
            {
                Transform child = (Transform)enumerator.Current;
                CalcManager.mCalcInt = UnityEngine.Random.Range(0, OnlineUIManager.WordData.Length);
                if (!Define.IsEnglishLanguage())
                {
                    child.GetComponent<TextMesh>().text = OnlineUIManager.WordData[CalcManager.mCalcInt].word_jp;
                }
                else
                {
                    child.GetComponent<TextMesh>().text = OnlineUIManager.WordData[CalcManager.mCalcInt].word_en;
                }
            }
        }
        this.wordSprite[_playerNo].transform.localScale = new Vector3(1f, 0f, 1f);
        iTween.ScaleTo(this.wordSprite[_playerNo].gameObject, iTween.Hash(new object[]
        {
            "y",
            1,
            "time",
            0.5f,
            "easetype",
            iTween.EaseType.easeOutBack
        }));
    }

    /// <summary>
    /// Clearing wordFlg keeps Update from recolouring the hidden bubbles.
    /// </summary>
    public void HideWord()
    {
        for (int l = 0; l < this.wordSprite.Length; l++)
        {
            this.wordFlg[l] = false;
            this.wordSprite[l].SetActive(false);
        }
    }

    /// <summary>
    /// Round 1 only advances the counter, round 2 shows the round_2 value, and round 3 or later
    /// shows the final sprites. With either _startFlg value the frame resets to local (0, 0, -1),
    /// pops open at once and closes after 1 s, so it is shut about 1.3 s after the call.
    /// </summary>
    public void ShowRoundCutIn(bool _startFlg)
    {
		if (roundCount != 1)
		{
			if (roundCount == 2)
			{		
				// round2
				roundValueSprite.TextureName ="round_2";
				roundValueSprite.gameObject.SetActive(true);
				roundFinalSprite.gameObject.SetActive(false);
				roundTextSprite.gameObject.SetActive(true);
				finalRoundObj.SetActive(false);
			}
			else if (roundCount == 3)		
			{
				// final
				roundValueSprite.gameObject.SetActive(false);
				roundFinalSprite.gameObject.SetActive(true);
				roundTextSprite.gameObject.SetActive(false);
				finalRoundObj.SetActive(true);
			}

	        if (_startFlg)
	        {
				// 開始時のムービ
				roundFrameSprite.transform.localPosition = new Vector3(0, 0, -1);
				StartCoroutine(ShowStartCutIn(0));
				StartCoroutine(HideStartCutIn(1f));
	        }
	        else
	        {
				roundFrameSprite.transform.localPosition = new Vector3(0, 0, -1);
				StartCoroutine(ShowStartCutIn(0));
				StartCoroutine(HideStartCutIn(1f));
	        }
		}
        if (roundCount < 3)
        {
            roundCount++;
        }
    }

    /// <summary>
    /// Snaps y scale to 1, then slides the frame to local x 1000 linearly over 1.5 s.
    /// </summary>
    private IEnumerator MoveRoundCutIn0(float _waitTime)
    {
		yield return new WaitForSeconds(_waitTime);
		iTween.ScaleTo(roundFrameSprite.gameObject, iTween.Hash(iTween.PARAM_LIST.Y, 1f, iTween.PARAM_LIST.TIME, 0f, iTween.PARAM_LIST.IS_LOCAL, true));
		iTween.MoveTo(roundFrameSprite.gameObject, iTween.Hash(iTween.PARAM_LIST.X, 1000f, iTween.PARAM_LIST.TIME, 1.5f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear, iTween.PARAM_LIST.IS_LOCAL, true));
    }
	
	/// <summary>
	/// Collapses y scale to 0 at once, then grows it to 1 over 0.3 s with overshoot, so each call
	/// replays the pop-in from closed.
	/// </summary>
	private IEnumerator ShowStartCutIn(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
		iTween.ScaleTo(roundFrameSprite.gameObject, iTween.Hash(iTween.PARAM_LIST.Y, 0f, iTween.PARAM_LIST.TIME, 0f, iTween.PARAM_LIST.IS_LOCAL, true));
		iTween.ScaleTo(roundFrameSprite.gameObject, iTween.Hash(iTween.PARAM_LIST.Y, 1f, iTween.PARAM_LIST.TIME, 0.3f, iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));
    }
	
	/// <summary>
	/// Shrinks y scale to 0 over 0.3 s; the frame stays active.
	/// </summary>
	private IEnumerator HideStartCutIn(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
		iTween.ScaleTo(roundFrameSprite.gameObject, iTween.Hash(iTween.PARAM_LIST.Y, 0f, iTween.PARAM_LIST.TIME, 0.3f, iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack));
    }
}
