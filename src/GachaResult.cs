/*
 * Runs the result screen that follows a gacha draw. It animates the prize (an item, a uniform or a
 * formation) into view, shows its name, status and rarity stars, and offers buttons to return to
 * title, draw again or earn points through a video ad. Show handles a single draw. Show5Item must
 * be called with indexes 0 to 4 in turn: each call runs ShowFive, which previews one prize and
 * stores a hidden clone in the five-slot arrays, and index 4 lays every clone out on a grid. The
 * waitFlg and isRotWait flags lock buttons and the FixedUpdate spin while animations play, and
 * handlers act only while this screen's layer-close callback is current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Scene-wired MonoBehaviour. Serialized references come from the inspector; the private arrays and
/// objects near the bottom hold clones built at run time.
/// </summary>
public class GachaResult : MonoBehaviour
{
	/// <summary>
	/// Close callback registered by OpenLayer. Whatever close type SceneManager reports, the screen
	/// returns to the title scene.
	/// </summary>
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		this.ReturnScene();
	}

	private void OpenLayer()
	{
		// Registering LayerEnd here is what later makes IsActive return true for this screen.
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(new SceneManager.LayerClose(this.LayerEnd));
	}

	public bool IsActive()
	{
		// Delegates built from the same method on the same instance compare equal, so this is true
		// only while this instance's LayerEnd is the current layer's close callback. When another
		// layer, such as a dialog, has pushed its own callback, it returns false and the guarded
		// click handlers do nothing.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(this.LayerEnd);
	}

	private void ReturnScene()
	{
		// Same transition as ClickTitleBtn, but without the button sound.
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false, 0f);
	}

	private void Start()
	{
		this.getPointBtn.TextureName = "btn_pointget";
	}

	public void ClickTitleBtn()
	{
		// Clicks are dropped while another layer is on top or while a reveal sequence still holds
		// waitFlg true.
		if (!this.IsActive() || this.waitFlg)
		{
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false, 0f);
	}

	public void ClickRetryBtn()
	{
		if (!this.IsActive() || this.waitFlg)
		{
			return;
		}
		// A retry is allowed when held points reach the single-draw cost PLAY_POINT or the gacha
		// is flagged free. For example, with a cost of 100 and 80 points held, the
		// not-enough-points dialog opens instead.
		if (Scene_Gacha.PLAY_POINT <= GameSaveData.GetHavePoint() || this.sceneGacha.PLAY_FREE)
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GACHA, LoadingManager.FADE_TYPE.OUT, false, 0f);
		}
		else
		{
			// The dialog receives CompleteVideoAd, so a watched ad pays points, and
			// UpdateHavePoint, so the counter refreshes.
			this.sceneGacha.OpenNotEnoughPointDialog(new AdManager.CompleteVideoAdCallBack(this.CompleteVideoAd), new Action(this.UpdateHavePoint));
		}
		// The button sound plays on both branches, after the scene change or dialog call has been
		// issued.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);
	}

	public void ClickGetPointBtn()
	{
		if (!this.IsActive() || this.waitFlg)
		{
			return;
		}
		// Hands the same two callbacks to Scene_Gacha, so ad rewards and the point counter are
		// handled here whichever path earns the points.
		this.sceneGacha.GetPoint(new AdManager.CompleteVideoAdCallBack(this.CompleteVideoAd), new Action(this.UpdateHavePoint));
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);
	}

	/// <summary>
	/// Toggles the detail panel for a grid slot. While the panel is open, any click closes it
	/// whatever _no is. While it is closed, a non-negative slot index opens it. isCanDetailView
	/// blocks every click during the roughly 0.55 s opening sequence.
	/// </summary>
	public void ClickItem5Detail(int _no)
	{
		if (!this.isCanDetailView)
		{
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);
		// Closing moves name, status and rarity back to x = -800, the hidden positions also used
		// by _Show, hides the close button, and flattens the panel's height to 0 over 0.05 s.
		if (this.isDetailView)
		{
			this.itemName.transform.SetLocalPositionX(-800f);
			this.itemStatusText.transform.parent.SetLocalPositionX(-800f);
			this.itemRare.transform.SetLocalPositionX(-800f);
			this.detailCloseBtn.transform.localScale = new Vector3(0f, 0f, 1f);
			iTween.ScaleTo(this.fiveDetailObj, iTween.Hash(new object[]
			{
				"x",
				1,
				"y",
				0,
				"time",
				0.05f,
				"islocal",
				true,
				"easetype",
				iTween.EaseType.linear
			}));
			// Only the detail copies made by DetailViewDirection are destroyed, so the grid clones
			// stay. An outline copy exists only for uniforms. Clearing outlineRotObj also ends
			// touch rotation, because FixedUpdate checks it.
			if (this.detailRotObj != null)
			{
				UnityEngine.Object.Destroy(this.detailRotObj);
				this.detailRotObj = null;
				if (this.outlineRotObj != null)
				{
					UnityEngine.Object.Destroy(this.outlineRotObj);
					this.outlineRotObj = null;
				}
			}
			this.isDetailView = false;
			return;
		}
		// A negative index while the panel is closed leaves everything unchanged.
		if (_no >= 0)
		{
			base.StartCoroutine(this.DetailViewDirection(_no));
			// StartCoroutine runs the coroutine up to its first yield before returning, and these
			// flags are set right after. isCanDetailView becomes true again only at the
			// coroutine's end.
			this.isDetailView = true;
			this.isCanDetailView = false;
		}
	}

	/// <summary>
	/// Opens the panel to full height in 0.05 s, pops the close button in, then builds a preview
	/// copy for slot _no from that slot's stored grid clone. The branch depends on which prize kind
	/// slot _no holds.
	/// </summary>
	private IEnumerator DetailViewDirection(int _no)
	{
		this.detailCloseBtn.transform.localScale = new Vector3(0f, 0f, 1f);
		iTween.ScaleTo(this.fiveDetailObj, iTween.Hash(new object[]
		{
			"x",
			1,
			"y",
			1,
			"time",
			0.05f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.linear
		}));
		yield return new WaitForSeconds(0.05f);
		iTween.ScaleTo(this.detailCloseBtn, iTween.Hash(new object[]
		{
			"x",
			1,
			"y",
			1,
			"time",
			0.05f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.linear
		}));
		// Formation prize: only the name is filled in. The status plate width is computed from
		// whatever text itemStatusText already holds.
		if (this.sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.FORMATION, _no))
		{
			this.itemNameText.text = "";
			this.itemNameText.text = SingletonCustom<FormationListManager>.Instance.GetData(this.sceneGacha.Get5ItemNo(_no)).name;
			// Plate width is the text's preferred width plus padding. A name 200 units wide gives
			// a 275 x 63 name plate; the status plate uses +79 instead.
			this.itemNameBack.dimensions = new Vector2(this.itemNameText.preferredWidth + 75f, 63f);
			this.itemStatusBack.dimensions = new Vector2(this.itemStatusText.preferredWidth + 79f, 63f);
			iTween.MoveTo(this.itemName, iTween.Hash(new object[]
			{
				"islocal",
				true,
				"x",
				-334.1f,
				"time",
				0.05f,
				"easetype",
				iTween.EaseType.linear
			}));
			this.itemName.transform.SetLocalPositionZ(-302f);
			// The preview is a copy of the grid clone, so destroying detailRotObj on close leaves
			// the grid object in place.
			this.detailRotObj = UnityEngine.Object.Instantiate<GameObject>(this.formationFiveObjs[_no]);
			this.detailRotObj.transform.parent = this.fiveDetailObj.transform;
			this.detailRotObj.transform.localPosition = new Vector3(0f, 95f, -353f);
			// The grid tween left child 0 of the formation clone at 0.5, so it is set back to full
			// size for the enlarged preview.
			this.detailRotObj.transform.GetChild(0).localScale = Vector3.one;
			this.detailRotObj.transform.localScale = Vector3.one;
			this.isDetailRot = false;
		}
		else if (this.sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.ITEM, _no))
		{
			this.itemNameText.text = "";
			this.itemNameText.text = SingletonCustom<ItemListManager>.Instance.GetData(this.sceneGacha.Get5ItemNo(_no)).name;
			this.itemStatusText.text = "";
			this.itemStatusText.text = SingletonCustom<ItemListManager>.Instance.GetData(this.sceneGacha.Get5ItemNo(_no)).info;
			this.itemNameBack.dimensions = new Vector2(this.itemNameText.preferredWidth + 75f, 63f);
			this.itemStatusBack.dimensions = new Vector2(this.itemStatusText.preferredWidth + 79f, 63f);
			iTween.MoveTo(this.itemName, iTween.Hash(new object[]
			{
				"islocal",
				true,
				"x",
				-334.1f,
				"time",
				0.05f,
				"easetype",
				iTween.EaseType.linear
			}));
			this.itemName.transform.SetLocalPositionZ(-302f);
			// Places the status panel just right of the name plate: x = -321.5 + plate width. A
			// 275-wide plate puts it at x = -46.5.
			float x = -321.5f + this.itemNameBack.dimensions.x;
			GameObject statusPanel = this.itemStatusText.transform.parent.gameObject;
			iTween.MoveTo(statusPanel, iTween.Hash(new object[]
			{
				"islocal",
				true,
				"x",
				x,
				"time",
				0.05f,
				"easetype",
				iTween.EaseType.linear
			}));
			statusPanel.transform.SetLocalPositionZ(-302f);
			// The rarity row slides in over 0.2 s, slower than the 0.05 s moves of the name and
			// status panels.
			iTween.MoveTo(this.itemRare, iTween.Hash(new object[]
			{
				"x",
				-302.1f,
				"time",
				0.2f,
				"islocal",
				true,
				"easetype",
				iTween.EaseType.linear
			}));
			this.itemRare.transform.SetLocalPositionZ(-302f);
			GameDataParams.Rarity rarity = SingletonCustom<ItemListManager>.Instance.GetData(this.sceneGacha.Get5ItemNo(_no)).rarity;
			// Star x positions centre whichever stars are visible: one star at 29.4, two at 0.7
			// and 57.1, three at -26.3, 29.4 and 85.2, about 55.8 apart. The loop body does not
			// use i, so each pass writes the same values.
			for (int i = 0; i < this.rareStar.Length; i++)
			{
				switch (rarity)
				{
				case GameDataParams.Rarity.NORMAL:
					this.rareStar[0].transform.SetLocalPositionX(29.4f);
					break;
				case GameDataParams.Rarity.RARE:
					this.rareStar[0].transform.SetLocalPositionX(0.7f);
					this.rareStar[1].transform.SetLocalPositionX(57.1f);
					break;
				case GameDataParams.Rarity.SUPER_RARE:
					this.rareStar[0].transform.SetLocalPositionX(-26.3f);
					this.rareStar[1].transform.SetLocalPositionX(29.4f);
					this.rareStar[2].transform.SetLocalPositionX(85.2f);
					break;
				}
			}
			// A star is shown when its index is at most the rarity's integer value. With a rarity
			// that casts to 1, stars 0 and 1 are shown and star 2 is scaled to zero width and
			// height.
			for (int j = 0; j < this.rareStar.Length; j++)
			{
				this.rareStar[j].transform.localScale = ((j <= (int)rarity) ? Vector3.one : new Vector3(0f, 0f, 1f));
			}
			// The item copy is shown at 0.9 scale. Its own rotation and its children's rotations
			// are reset, and each child is moved back onto x = 0, so the preview faces straight
			// out whatever tilt the grid clone carried.
			this.detailRotObj = UnityEngine.Object.Instantiate<GameObject>(this.itemFiveObjs[_no]);
			this.detailRotObj.transform.parent = this.fiveDetailObj.transform;
			this.detailRotObj.transform.localPosition = new Vector3(0f, 80f, -303f);
			this.detailRotObj.transform.localRotation = Quaternion.identity;
			this.detailRotObj.transform.localScale = Vector3.one * 0.9f;
			for (int k = 0; k < this.detailRotObj.transform.childCount; k++)
			{
				this.detailRotObj.transform.GetChild(k).localRotation = Quaternion.identity;
				this.detailRotObj.transform.GetChild(k).SetLocalPositionX(0f);
			}
			this.isDetailRot = false;
		}
		else
		{
			// Uniform prize: the model and its outline are both copied. The outline sits at z
			// -355, 100 units along z from the model at -455, and both are rotated together by
			// FixedUpdate while a touch drag is active.
			this.detailRotObj = UnityEngine.Object.Instantiate<GameObject>(this.uniformFiveObjs[_no]);
			this.detailRotObj.transform.parent = this.fiveDetailObj.transform;
			this.detailRotObj.transform.localPosition = new Vector3(0f, 80f, -455f);
			this.detailRotObj.transform.localRotation = Quaternion.identity;
			this.detailRotObj.transform.GetChild(0).localScale = Vector3.one;
			this.detailRotObj.transform.localScale = Vector3.one;
			this.isDetailRot = false;
			this.outlineRotObj = UnityEngine.Object.Instantiate<GameObject>(this.outlineFiveObjs[_no]);
			this.outlineRotObj.transform.parent = this.fiveDetailObj.transform;
			this.outlineRotObj.transform.localPosition = new Vector3(0f, 80f, -355f);
			this.outlineRotObj.transform.localRotation = Quaternion.identity;
			this.outlineRotObj.transform.localScale = Vector3.one;
		}
		// Keeps further toggles blocked for another 0.5 s after the preview is built.
		yield return new WaitForSeconds(0.5f);
		this.isCanDetailView = true;
		yield break;
	}

	/// <summary>
	/// Used as the refresh callback handed to the not-enough-points dialog and to
	/// Scene_Gacha.GetPoint.
	/// </summary>
	public void UpdateHavePoint()
	{
		this.havePointDisplay.UpdateDisplay();
	}

	/// <summary>
	/// Ad result callback. On success it adds the ad reward to saved points, refreshes the counter
	/// and plays the point-get production; on failure it only logs.
	/// </summary>
	private void CompleteVideoAd(bool _success)
	{
		if (_success)
		{
			GameSaveData.AddHavePoint(AdManager.POINT_VIDEO_AD, true);
			this.havePointDisplay.UpdateDisplay();
			SingletonRuntime<PointGetProduction>.Instance.Play(AdManager.POINT_VIDEO_AD, false, null, 0f, true);
			UnityEngine.Debug.Log("視聴成功");
			return;
		}
		UnityEngine.Debug.Log("視聴失敗");
	}

	/// <summary>
	/// Single-draw entry point. It registers this layer, moves the open effect for the prize's
	/// rarity to the prize's height, keeps that effect stopped and hidden until _Show starts it 2.6
	/// s later, and fades the backdrop from alpha 0 to 0.6 over 2 s.
	/// </summary>
	public void Show()
	{
		this.OpenLayer();
		this.havePointDisplay.UpdateDisplay();
		// The effect index is the rarity cast to int, so openEffect needs an entry for every
		// rarity value. Item prizes leave the effect at its existing height.
		if (this.sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.UNIFORM))
		{
			this.openEffect[(int)this.sceneGacha.GetRarity()].transform.SetPositionY(this.uniformObjAnchor.position.y);
		}
		else if (this.sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.FORMATION))
		{
			this.openEffect[(int)this.sceneGacha.GetRarity()].transform.SetPositionY(this.formationFieldObj.transform.parent.position.y);
		}
		this.openEffect[(int)this.sceneGacha.GetRarity()].Stop();
		this.openEffect[(int)this.sceneGacha.GetRarity()].gameObject.SetActive(false);
		this.active.SetActive(true);
		this.backFade.color = new Color(1f, 1f, 1f, 0f);
		iTween.ColorTo(this.backFade.gameObject, iTween.Hash(new object[]
		{
			"color",
			new Color(1f, 1f, 1f, 0.6f),
			"time",
			2f,
			"easetype",
			iTween.EaseType.easeOutQuart
		}));
		base.StartCoroutine(this._Show());
	}

	/// <summary>
	/// Reveal sequence for a single draw: hide all UI, wait 2.6 s, open the capsule with effect and
	/// sound, build the prize, then bring in the title, texts and buttons, and for items the rarity
	/// stars.
	/// </summary>
	private IEnumerator _Show()
	{
		// waitFlg locks the buttons until the very end of this coroutine. isRotWait keeps
		// FixedUpdate from spinning the prize before it appears.
		this.waitFlg = true;
		this.isRotWait = true;
		// Every title and button is scaled to zero and each text panel is moved to x = ±800, so
		// the later tweens have a known starting state.
		this.titleItemGet.transform.SetLocalScale(0f, 0f, 1f);
		this.titleUniformGet.transform.SetLocalScale(0f, 0f, 1f);
		this.titleFormationGet.transform.SetLocalScale(0f, 0f, 1f);
		this.titleFiveGet.transform.SetLocalScale(0f, 0f, 1f);
		this.color.transform.SetLocalPositionX(800f);
		this.itemName.transform.SetLocalPositionX(-800f);
		this.itemStatusText.transform.parent.SetLocalPositionX(-800f);
		this.itemRare.transform.SetLocalPositionX(-800f);
		this.itemDesc.transform.SetLocalScale(0f, 0f, 1f);
		this.titleBt.transform.SetLocalScale(0f, 0f, 1f);
		this.retryBt.transform.SetLocalScale(0f, 0f, 1f);
		this.pointGetBt.transform.SetLocalScale(0f, 0f, 1f);
		this.havePointDisplay.transform.SetLocalScale(0f, 0f, 1f);
		this.gacha1Btn.transform.SetLocalScale(0f, 0f, 1f);
		this.gacha5Btn.transform.SetLocalScale(0f, 0f, 1f);
		this.uniformObjAnchor.SetLocalScale(0f, 0f, 0f);
		this.outLineUniformObj.transform.SetLocalScale(0f, 0f, 0f);
		this.formationFieldObj.transform.SetLocalScale(0f, 0f, 0f);
		this.itemPlate.transform.SetLocalScale(0f, 0f, 0f);
		// The previous front/back item pair is destroyed because CreateItem builds a new pair only
		// when itemObj is null.
		if (this.itemObj != null)
		{
			UnityEngine.Object.Destroy(this.itemObj);
			UnityEngine.Object.Destroy(this.backItemObj);
			this.itemObj = null;
			this.backItemObj = null;
		}
		// A total of 2.6 s passes before the capsule opens, which overlaps the 2 s backdrop fade
		// started in Show.
		yield return new WaitForSeconds(2f);
		yield return new WaitForSeconds(0.6f);
		this.openEffect[(int)this.sceneGacha.GetRarity()].gameObject.SetActive(true);
		this.openEffect[(int)this.sceneGacha.GetRarity()].Play();
		if (this.sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.ITEM))
		{
			this.CreateItem(this.sceneGacha.getItemNo);
			this.itemDescText.text = "";
			this.itemDescText.text = "新しい強化アイテムを" + Environment.NewLine + "手に入れたよ！";
			// Centres the description on x = 0 by shifting it left by half its preferred width. A
			// 300-wide text goes to x = -150.
			this.itemDescText.transform.SetLocalPositionX(-this.itemDescText.preferredWidth * 0.5f);
			this.itemNameText.text = "";
			this.itemNameText.text = SingletonCustom<ItemListManager>.Instance.GetData(this.sceneGacha.getItemNo).name;
			// The status panel is shown only for items; the uniform and formation branches hide
			// it.
			this.itemStatusBack.transform.parent.gameObject.SetActive(true);
			this.itemStatusText.text = "";
			this.itemStatusText.text = SingletonCustom<ItemListManager>.Instance.GetData(this.sceneGacha.getItemNo).info;
		}
		else if (this.sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.UNIFORM))
		{
			// Builds the character model on first use and dresses it in the drawn uniform. Turning
			// the anchor and outline 180 degrees about Y gives both the same starting angle before
			// FixedUpdate spins them.
			this.ChangeCharaMaterial(this.sceneGacha.getUniformNo, false);
			this.uniformObjAnchor.gameObject.SetActive(true);
			this.uniformObjAnchor.SetLocalEulerAnglesY(180f);
			this.outLineUniformObj.SetActive(true);
			this.outLineUniformObj.transform.SetLocalEulerAnglesY(180f);
			this.itemDescText.text = "";
			this.itemDescText.text = "新しいユニフォームを" + Environment.NewLine + "手に入れたよ！";
			this.itemDescText.transform.SetLocalPositionX(-this.itemDescText.preferredWidth * 0.5f);
			this.itemStatusBack.transform.parent.gameObject.SetActive(false);
			// After a 0.1 s delay the model and its outline grow from zero to full size over 0.2
			// s.
			iTween.ScaleTo(this.uniformObjAnchor.gameObject, iTween.Hash(new object[]
			{
				"x",
				1,
				"y",
				1,
				"z",
				1,
				"time",
				0.2f,
				"easetype",
				iTween.EaseType.linear,
				iTween.PARAM_LIST.DELAY,
				0.1f
			}));
			iTween.ScaleTo(this.outLineUniformObj, iTween.Hash(new object[]
			{
				"x",
				1,
				"y",
				1,
				"z",
				1,
				"time",
				0.2f,
				"easetype",
				iTween.EaseType.linear,
				iTween.PARAM_LIST.DELAY,
				0.1f
			}));
		}
		else
		{
			// ShowField places the four formation players on the miniature field before it is
			// scaled in.
			this.ShowField(this.sceneGacha.getFormationNo);
			this.formationFieldObj.SetActive(true);
			this.itemDescText.text = "";
			this.itemDescText.text = "新しいフォーメーションを" + Environment.NewLine + "手に入れたよ！";
			this.itemDescText.transform.SetLocalPositionX(-this.itemDescText.preferredWidth * 0.5f);
			this.itemNameText.text = "";
			this.itemNameText.text = SingletonCustom<FormationListManager>.Instance.GetData(this.sceneGacha.getFormationNo).name;
			this.itemStatusBack.transform.parent.gameObject.SetActive(false);
			iTween.ScaleTo(this.formationFieldObj, iTween.Hash(new object[]
			{
				"x",
				1,
				"y",
				1,
				"z",
				1,
				"time",
				0.2f,
				"easetype",
				iTween.EaseType.linear,
				iTween.PARAM_LIST.DELAY,
				0.1f
			}));
		}
		// Plate widths are set after the branches. The uniform branch does not write itemNameText,
		// so its width comes from whatever text the field already holds.
		this.itemNameBack.dimensions = new Vector2(this.itemNameText.preferredWidth + 75f, 63f);
		this.itemStatusBack.dimensions = new Vector2(this.itemStatusText.preferredWidth + 79f, 63f);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_RESULT, false, 0f, 1f, 1f, 0f, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_CAPSULE_OPEN, false, 0f, 1f, 1f, 0f, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_GET_0, false, 0f, 0.5f, 1f, 0f, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_GET_1, false, 0f, 0.5f, 1f, 0f, false);
		yield return new WaitForSeconds(0.2f);
		// Picks the title banner for the prize kind. _isFormation later selects a smaller pulse
		// for the formation banner.
		bool _isFormation = false;
		GameObject getItemType = this.titleItemGet;
		if (this.sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.ITEM))
		{
			getItemType = this.titleItemGet;
		}
		else if (this.sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.UNIFORM))
		{
			getItemType = this.titleUniformGet;
		}
		else
		{
			getItemType = this.titleFormationGet;
			_isFormation = true;
		}
		iTween.ScaleTo(getItemType, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.easeOutBounce
		}));
		// The name plate slides in only for items and formations; uniforms show no name in this
		// sequence.
		if (this.sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.ITEM) || this.sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.FORMATION))
		{
			iTween.MoveTo(this.itemName, iTween.Hash(new object[]
			{
				"islocal",
				true,
				"x",
				-334.1f,
				"time",
				0.2f,
				"easetype",
				iTween.EaseType.linear
			}));
		}
		if (this.sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.ITEM))
		{
			// Same status panel placement rule as the detail view, but over 0.2 s.
			float x = -321.5f + this.itemNameBack.dimensions.x;
			GameObject statusPanel = this.itemStatusText.transform.parent.gameObject;
			iTween.MoveTo(statusPanel, iTween.Hash(new object[]
			{
				"islocal",
				true,
				"x",
				x,
				"time",
				0.2f,
				"easetype",
				iTween.EaseType.linear
			}));
		}
		iTween.ScaleTo(this.itemDesc, iTween.Hash(new object[]
		{
			"islocal",
			true,
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f,
			"easetype",
			iTween.EaseType.linear
		}));
		iTween.ScaleTo(this.titleBt, iTween.Hash(new object[]
		{
			"islocal",
			true,
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f,
			"easetype",
			iTween.EaseType.linear
		}));
		iTween.ScaleTo(this.retryBt, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.linear
		}));
		iTween.ScaleTo(this.gacha1Btn, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.linear
		}));
		iTween.ScaleTo(this.gacha5Btn, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.linear
		}));
		iTween.ScaleTo(this.pointGetBt.gameObject, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.linear
		}));
		iTween.ScaleTo(this.havePointDisplay.gameObject, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.linear
		}));
		// From here FixedUpdate may spin the prize.
		this.isRotWait = false;
		yield return new WaitForSeconds(0.2f);
		this.pointGetBt.enabled = true;
		// The banner is set to full size directly so the looping pulse always starts from 1, even
		// if the bounce tween has not finished.
		getItemType.transform.localScale = Vector3.one;
		// The banner then breathes between 1 and 1.15 (1.08 for formations) on a 1 s ping-pong
		// loop.
		float pulseScale = 1.15f;
		if (_isFormation)
		{
			pulseScale = 1.08f;
		}
		iTween.ScaleTo(getItemType, iTween.Hash(new object[]
		{
			"x",
			pulseScale,
			"y",
			pulseScale,
			"time",
			1f,
			"islocal",
			true,
			"loopType",
			iTween.LoopType.pingPong,
			"easetype",
			iTween.EaseType.easeInOutQuad
		}));
		// Items only: the rarity row slides in and the stars are stamped in one by one.
		if (this.sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.ITEM))
		{
			iTween.MoveTo(this.itemRare, iTween.Hash(new object[]
			{
				"x",
				-302.1f,
				"time",
				0.2f,
				"islocal",
				true,
				"easetype",
				iTween.EaseType.linear
			}));
			for (int i = 0; i < this.rareStar.Length; i++)
			{
				switch (SingletonCustom<ItemListManager>.Instance.GetData(this.sceneGacha.getItemNo).rarity)
				{
				case GameDataParams.Rarity.NORMAL:
					this.rareStar[0].transform.SetLocalPositionX(29.4f);
					break;
				case GameDataParams.Rarity.RARE:
					this.rareStar[0].transform.SetLocalPositionX(0.7f);
					this.rareStar[1].transform.SetLocalPositionX(57.1f);
					break;
				case GameDataParams.Rarity.SUPER_RARE:
					this.rareStar[0].transform.SetLocalPositionX(-26.3f);
					this.rareStar[1].transform.SetLocalPositionX(29.4f);
					this.rareStar[2].transform.SetLocalPositionX(85.2f);
					break;
				}
			}
			// Every star starts hidden; the steps below reveal only as many as the rarity allows.
			for (int j = 0; j < this.rareStar.Length; j++)
			{
				this.rareStar[j].transform.localScale = new Vector3(0f, 0f, 1f);
			}
			// Star timing: star 0 appears 0.4 s after the row starts moving, and each further star
			// 0.2 s after the previous one when the rarity's integer value reaches its index.
			yield return new WaitForSeconds(0.4f);
			// colorTemp ends as the star's colour at alpha 1 and is passed to the tween.
			this.colorTemp = this.rareStar[0].color;
			this.colorTemp.a = 0f;
			this.colorTemp = this.rareStar[0].color;
			this.colorTemp.a = 1f;
			iTween.ScaleTo(this.rareStar[0].gameObject, iTween.Hash(new object[]
			{
				iTween.PARAM_LIST.COLOR,
				this.colorTemp,
				"time",
				0.4f,
				"islocal",
				true,
				"easetype",
				iTween.EaseType.linear
			}));
			// The star jumps to STAR_EXPAND_SACLE, 5 by default, then shrinks to 1 over 0.4 s,
			// giving a stamp-in look.
			this.rareStar[0].transform.localScale = new Vector3(this.STAR_EXPAND_SACLE, this.STAR_EXPAND_SACLE, 1f);
			iTween.ScaleTo(this.rareStar[0].gameObject, iTween.Hash(new object[]
			{
				"x",
				1f,
				"y",
				1f,
				"time",
				0.4f,
				"islocal",
				true,
				"easetype",
				iTween.EaseType.linear
			}));
			yield return new WaitForSeconds(0.2f);
			// The second star is shown only when the rarity's integer value is at least 1, and the
			// third below only at 2 or more.
			if ((int)SingletonCustom<ItemListManager>.Instance.GetData(this.sceneGacha.getItemNo).rarity >= 1)
			{
				this.colorTemp = this.rareStar[1].color;
				this.colorTemp.a = 0f;
				this.colorTemp = this.rareStar[1].color;
				this.colorTemp.a = 1f;
				iTween.ScaleTo(this.rareStar[1].gameObject, iTween.Hash(new object[]
				{
					iTween.PARAM_LIST.COLOR,
					this.colorTemp,
					"time",
					0.4f,
					"islocal",
					true,
					"easetype",
					iTween.EaseType.linear
				}));
				this.rareStar[1].transform.localScale = new Vector3(this.STAR_EXPAND_SACLE, this.STAR_EXPAND_SACLE, 1f);
				iTween.ScaleTo(this.rareStar[1].gameObject, iTween.Hash(new object[]
				{
					"x",
					1f,
					"y",
					1f,
					"time",
					0.4f,
					"islocal",
					true,
					"easetype",
					iTween.EaseType.linear
				}));
			}
			yield return new WaitForSeconds(0.2f);
			if ((int)SingletonCustom<ItemListManager>.Instance.GetData(this.sceneGacha.getItemNo).rarity >= 2)
			{
				this.colorTemp = this.rareStar[2].color;
				this.colorTemp.a = 0f;
				this.colorTemp = this.rareStar[2].color;
				this.colorTemp.a = 1f;
				iTween.ScaleTo(this.rareStar[2].gameObject, iTween.Hash(new object[]
				{
					iTween.PARAM_LIST.COLOR,
					this.colorTemp,
					"time",
					0.4f,
					"islocal",
					true,
					"easetype",
					iTween.EaseType.linear
				}));
				this.rareStar[2].transform.localScale = new Vector3(this.STAR_EXPAND_SACLE, this.STAR_EXPAND_SACLE, 1f);
				iTween.ScaleTo(this.rareStar[2].gameObject, iTween.Hash(new object[]
				{
					"x",
					1f,
					"y",
					1f,
					"time",
					0.4f,
					"islocal",
					true,
					"easetype",
					iTween.EaseType.linear
				}));
			}
			yield return new WaitForSeconds(0.2f);
		}
		// Buttons unlock only now. For items that is after the star sequence; for the other kinds
		// it is after the 0.2 s pause that follows the banner pulse.
		this.waitFlg = false;
		yield break;
	}

	/// <summary>
	/// Unlike the other handlers, the layer check here only writes a log line, and waitFlg is not
	/// checked; the draw attempt and sound run either way.
	/// </summary>
	public void ClickGacha1Btn()
	{
		if (!this.IsActive())
		{
			UnityEngine.Debug.Log("レイヤー違い");
		}
		this.Start1TimeGacha();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);
	}

	private void Start1TimeGacha()
	{
		// Scene_Gacha.RetryNo is static, so the value 1 outlives the scene reload that follows.
		if (Scene_Gacha.PLAY_POINT <= GameSaveData.GetHavePoint() || this.sceneGacha.PLAY_FREE)
		{
			Scene_Gacha.RetryNo = 1;
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GACHA, LoadingManager.FADE_TYPE.OUT, false, 0f);
			return;
		}
		this.sceneGacha.OpenNotEnoughPointDialog(new AdManager.CompleteVideoAdCallBack(this.CompleteVideoAd), new Action(this.UpdateHavePoint));
	}

	public void ClickGacha5Btn()
	{
		if (!this.IsActive())
		{
			UnityEngine.Debug.Log("レイヤー違い");
		}
		this.Start5TimeGacha();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);
	}

	private void Start5TimeGacha()
	{
		// The five-draw path checks PLAY_POINT_FIVE and stores Scene_Gacha.FIVE as the retry count
		// before reloading.
		if (Scene_Gacha.PLAY_POINT_FIVE <= GameSaveData.GetHavePoint() || this.sceneGacha.PLAY_FREE)
		{
			Scene_Gacha.RetryNo = Scene_Gacha.FIVE;
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GACHA, LoadingManager.FADE_TYPE.OUT, false, 0f);
			return;
		}
		this.sceneGacha.OpenNotEnoughPointDialog(new AdManager.CompleteVideoAdCallBack(this.CompleteVideoAd), new Action(this.UpdateHavePoint));
	}

	/// <summary>
	/// Stops leftover tweens on every rotation root and the outline, so the previous capsule's
	/// fly-up move cannot fight the position reset that follows.
	/// </summary>
	private void ItemsAnchoriTweenStop()
	{
		for (int i = 0; i < this.rootObjOperation.Length; i++)
		{
			iTween.Stop(this.rootObjOperation[i].gameObject);
		}
		iTween.Stop(this.outLineUniformObj);
	}

	/// <summary>
	/// Puts every root and the outline back at local y = 150 after the previous capsule sent its
	/// root up to y = 1500.
	/// </summary>
	public void ItemsAnchorPos0Y()
	{
		for (int i = 0; i < this.rootObjOperation.Length; i++)
		{
			this.rootObjOperation[i].SetLocalPositionY(150f);
		}
		this.outLineUniformObj.transform.SetLocalPositionY(150f);
	}

	/// <summary>
	/// Entry point for one capsule of a five-draw. Index 0 also does the one-time setup: it
	/// registers the layer, sets isFive and fades in the backdrop. isFive is not cleared anywhere
	/// in this class, so grid and clone logic stays on for the rest of this object's life.
	/// </summary>
	public void Show5Item(int _no)
	{
		if (_no == 0)
		{
			this.OpenLayer();
			this.isFive = true;
			this.active.SetActive(true);
			this.backFade.color = new Color(1f, 1f, 1f, 0f);
			this.itemPlate.transform.SetLocalScale(0f, 0f, 0f);
			iTween.ColorTo(this.backFade.gameObject, iTween.Hash(new object[]
			{
				"color",
				new Color(1f, 1f, 1f, 0.6f),
				"time",
				2f,
				"easetype",
				iTween.EaseType.easeOutQuart
			}));
		}
		base.StartCoroutine(this.ShowFive(_no));
	}

	/// <summary>
	/// Per-capsule sequence. It hides the UI, resets the effects, opens the capsule with an effect
	/// chosen by prize kind, builds the prize and stores its hidden clone, then sends the prize up
	/// off screen. Only index 4 goes on to build the summary grid.
	/// </summary>
	private IEnumerator ShowFive(int _no)
	{
		this.waitFlg = true;
		this.isRotWait = true;
		this.titleItemGet.transform.SetLocalScale(0f, 0f, 1f);
		this.titleUniformGet.transform.SetLocalScale(0f, 0f, 1f);
		this.titleFormationGet.transform.SetLocalScale(0f, 0f, 1f);
		this.titleFiveGet.transform.SetLocalScale(0f, 0f, 1f);
		this.color.transform.SetLocalPositionX(800f);
		this.itemName.transform.SetLocalPositionX(-800f);
		this.itemStatusText.transform.parent.SetLocalPositionX(-800f);
		this.itemRare.transform.SetLocalPositionX(-800f);
		this.itemDesc.transform.SetLocalScale(0f, 0f, 1f);
		this.titleBt.transform.SetLocalScale(0f, 0f, 1f);
		this.retryBt.transform.SetLocalScale(0f, 0f, 1f);
		this.pointGetBt.transform.SetLocalScale(0f, 0f, 1f);
		this.havePointDisplay.transform.SetLocalScale(0f, 0f, 1f);
		this.gacha1Btn.transform.SetLocalScale(0f, 0f, 1f);
		this.gacha5Btn.transform.SetLocalScale(0f, 0f, 1f);
		// For the first capsule the prize objects are hidden at once; every capsule hides them
		// again after 0.3 s.
		if (_no == 0)
		{
			this.uniformObjAnchor.SetLocalScale(0f, 0f, 0f);
			this.outLineUniformObj.transform.SetLocalScale(0f, 0f, 0f);
			this.formationFieldObj.transform.SetLocalScale(0f, 0f, 0f);
			this.itemPlate.transform.SetLocalScale(0f, 0f, 0f);
		}
		yield return new WaitForSeconds(0.3f);
		this.uniformObjAnchor.SetLocalScale(0f, 0f, 0f);
		this.outLineUniformObj.transform.SetLocalScale(0f, 0f, 0f);
		this.formationFieldObj.transform.SetLocalScale(0f, 0f, 0f);
		this.itemPlate.transform.SetLocalScale(0f, 0f, 0f);
		if (this.itemObj != null)
		{
			UnityEngine.Object.Destroy(this.itemObj);
			UnityEngine.Object.Destroy(this.backItemObj);
			this.itemObj = null;
			this.backItemObj = null;
		}
		// All effects are moved to world y 817, stopped and hidden, so exactly one is started
		// below.
		for (int i = 0; i < this.openEffect.Length; i++)
		{
			this.openEffect[i].transform.SetPositionY(817f);
		}
		for (int j = 0; j < this.openEffect.Length; j++)
		{
			this.openEffect[j].Stop();
			this.openEffect[j].gameObject.SetActive(false);
		}
		yield return new WaitForSeconds(0.2f);
		// Items use the effect for their rarity, uniforms always use effect 2, and formations
		// always use effect 1.
		if (this.sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.ITEM, _no))
		{
			GameDataParams.Rarity rarity = SingletonCustom<ItemListManager>.Instance.GetData(this.sceneGacha.Get5ItemNo(_no)).rarity;
			this.openEffect[(int)rarity].gameObject.SetActive(true);
			this.openEffect[(int)rarity].Play();
		}
		else if (this.sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.UNIFORM, _no))
		{
			this.openEffect[2].gameObject.SetActive(true);
			this.openEffect[2].Play();
		}
		else
		{
			this.openEffect[1].gameObject.SetActive(true);
			this.openEffect[1].Play();
		}
		this.ItemsAnchoriTweenStop();
		this.ItemsAnchorPos0Y();
		if (this.sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.ITEM, _no))
		{
			// CreateItem, this uniform branch and ShowField each store a hidden clone at
			// getFiveCapsuleNo while isFive is set. That index selects the grid slot later.
			this.CreateItem(this.sceneGacha.get5ItemNo);
		}
		else if (this.sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.UNIFORM, _no))
		{
			this.ChangeCharaMaterial(this.sceneGacha.get5ItemNo, false);
			this.uniformObjAnchor.gameObject.SetActive(true);
			this.uniformObjAnchor.SetLocalEulerAnglesY(180f);
			this.outLineUniformObj.SetActive(true);
			this.outLineUniformObj.transform.SetLocalEulerAnglesY(180f);
			if (this.isFive)
			{
				// The uniform root and the outline are cloned under fiveAnchor and hidden, so the
				// grid can show them after the fifth capsule.
				this.uniformFiveObjs[this.sceneGacha.getFiveCapsuleNo] = UnityEngine.Object.Instantiate<GameObject>(this.rootObjOperation[1].gameObject);
				this.uniformFiveObjs[this.sceneGacha.getFiveCapsuleNo].transform.parent = this.fiveAnchor;
				this.uniformFiveObjs[this.sceneGacha.getFiveCapsuleNo].SetActive(false);
				this.outlineFiveObjs[this.sceneGacha.getFiveCapsuleNo] = UnityEngine.Object.Instantiate<GameObject>(this.outLineUniformObj);
				this.outlineFiveObjs[this.sceneGacha.getFiveCapsuleNo].transform.parent = this.fiveAnchor;
				this.outlineFiveObjs[this.sceneGacha.getFiveCapsuleNo].SetActive(false);
			}
			iTween.ScaleTo(this.uniformObjAnchor.gameObject, iTween.Hash(new object[]
			{
				"x",
				1,
				"y",
				1,
				"z",
				1,
				"time",
				0.2f,
				"easetype",
				iTween.EaseType.linear,
				iTween.PARAM_LIST.DELAY,
				0.1f
			}));
			iTween.ScaleTo(this.outLineUniformObj, iTween.Hash(new object[]
			{
				"x",
				1,
				"y",
				1,
				"z",
				1,
				"time",
				0.2f,
				"easetype",
				iTween.EaseType.linear,
				iTween.PARAM_LIST.DELAY,
				0.1f
			}));
		}
		else
		{
			this.ShowField(this.sceneGacha.get5ItemNo);
			this.formationFieldObj.SetActive(true);
			iTween.ScaleTo(this.formationFieldObj, iTween.Hash(new object[]
			{
				"x",
				1,
				"y",
				1,
				"z",
				1,
				"time",
				0.2f,
				"easetype",
				iTween.EaseType.linear,
				iTween.PARAM_LIST.DELAY,
				0.1f
			}));
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_CAPSULE_OPEN, false, 0f, 1f, 1f, 0f, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_GET_0, false, 0f, 0.5f, 1f, 0f, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_GET_1, false, 0f, 0.5f, 1f, 0f, false);
		yield return new WaitForSeconds(0.2f);
		// Rotation is allowed 0.2 s after the capsule opens.
		this.isRotWait = false;
		yield return new WaitForSeconds(0.7f);
		// Stops any pulse still running on the single-draw banners.
		iTween.Stop(this.titleItemGet);
		iTween.Stop(this.titleUniformGet);
		iTween.Stop(this.titleFormationGet);
		// Effect 2 is moved to the model's height for a uniform prize, and otherwise to local y
		// 229.
		if (this.sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.UNIFORM, _no))
		{
			this.openEffect[2].transform.SetPositionY(this.uniformObjAnchor.position.y);
		}
		else
		{
			this.openEffect[2].transform.SetLocalPositionY(229f);
		}
		// Turns off exactly the effect that was started above for this prize kind.
		if (this.sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.ITEM, _no))
		{
			GameDataParams.Rarity rarity2 = SingletonCustom<ItemListManager>.Instance.GetData(this.sceneGacha.Get5ItemNo(_no)).rarity;
			this.openEffect[(int)rarity2].Stop();
			this.openEffect[(int)rarity2].gameObject.SetActive(false);
		}
		else if (this.sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.UNIFORM, _no))
		{
			this.openEffect[2].Stop();
			this.openEffect[2].gameObject.SetActive(false);
		}
		else
		{
			this.openEffect[1].Stop();
			this.openEffect[1].gameObject.SetActive(false);
		}
		// The prize's root flies up to y = 1500 over 0.3 s, clearing the stage. ItemsAnchorPos0Y
		// brings it back for the next capsule.
		if (this.sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.ITEM, _no))
		{
			iTween.MoveTo(this.rootObjOperation[0].gameObject, iTween.Hash(new object[]
			{
				"time",
				0.3f,
				"y",
				1500f,
				"islocal",
				true,
				"easetype",
				iTween.EaseType.easeOutQuad
			}));
		}
		else if (this.sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.UNIFORM, _no))
		{
			iTween.MoveTo(this.rootObjOperation[1].gameObject, iTween.Hash(new object[]
			{
				"time",
				0.3f,
				"y",
				1500f,
				"islocal",
				true,
				"easetype",
				iTween.EaseType.easeOutQuad
			}));
			iTween.MoveTo(this.outLineUniformObj, iTween.Hash(new object[]
			{
				"time",
				0.3f,
				"y",
				1500f,
				"islocal",
				true,
				"easetype",
				iTween.EaseType.easeOutQuad
			}));
		}
		else
		{
			iTween.MoveTo(this.rootObjOperation[2].gameObject, iTween.Hash(new object[]
			{
				"time",
				0.3f,
				"y",
				1500f,
				"islocal",
				true,
				"easetype",
				iTween.EaseType.easeOutQuad
			}));
		}
		// Only the last capsule, index 4, goes on to the summary. The earlier ones end here with
		// waitFlg still true, so the buttons stay locked through all five.
		if (_no != 4)
		{
			yield break;
		}
		yield return new WaitForSeconds(0.2f);
		this.fiveAnchor.gameObject.SetActive(true);
		GameObject statusPanel = this.itemStatusText.transform.parent.gameObject;
		// The name and status panels move up 40 units for the summary layout.
		this.itemName.transform.localPosition += Vector3.up * 40f;
		statusPanel.transform.localPosition += Vector3.up * 40f;
		this.itemDescText.text = "";
		this.itemDescText.text = "新しいアイテムを" + Environment.NewLine + "手に入れたよ！";
		this.itemDescText.transform.SetLocalPositionX(-this.itemDescText.preferredWidth * 0.5f);
		iTween.ScaleTo(this.titleFiveGet, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.easeOutBounce
		}));
		iTween.ScaleTo(this.titleBt, iTween.Hash(new object[]
		{
			"islocal",
			true,
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f,
			"easetype",
			iTween.EaseType.linear
		}));
		iTween.ScaleTo(this.retryBt, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.linear
		}));
		iTween.ScaleTo(this.gacha1Btn, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.linear
		}));
		iTween.ScaleTo(this.gacha5Btn, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.linear
		}));
		iTween.ScaleTo(this.pointGetBt.gameObject, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.linear
		}));
		iTween.ScaleTo(this.havePointDisplay.gameObject, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.linear
		}));
		iTween.ScaleTo(this.itemDesc, iTween.Hash(new object[]
		{
			"islocal",
			true,
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f,
			"easetype",
			iTween.EaseType.linear
		}));
		// Buttons unlock before the final 0.2 s pause and the result sound.
		this.waitFlg = false;
		yield return new WaitForSeconds(0.2f);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_RESULT, false, 0f, 1f, 1f, 0f, false);
		this.pointGetBt.enabled = true;
		iTween.ScaleTo(this.titleFiveGet, iTween.Hash(new object[]
		{
			"x",
			1.1f,
			"y",
			1.1f,
			"time",
			1f,
			"islocal",
			true,
			"loopType",
			iTween.LoopType.pingPong,
			"easetype",
			iTween.EaseType.easeInOutQuad
		}));
		// Five slots: two on a top row at y = 330 and three on a bottom row at y = 70. The slot
		// index is the array index.
		Vector2[] slotPositions = new Vector2[]
		{
			new Vector2(-120f, 330f),
			new Vector2(120f, 330f),
			new Vector2(-240f, 70f),
			new Vector2(0f, 70f),
			new Vector2(240f, 70f)
		};
		// A slot shows whichever of the three clone arrays holds an object at that index; null
		// entries are skipped.
		for (int i = 0; i < 5; i++)
		{
			if (this.itemFiveObjs[i] != null)
			{
				this.itemFiveObjs[i].SetActive(true);
				Vector3 itemPos = slotPositions[i];
				// Depths keep the layers apart: items at z -1, formations at -1.1, uniform
				// outlines at -50 and uniform models 5 units further at -55.
				itemPos.z = -1f;
				this.itemFiveObjs[i].transform.localPosition = itemPos;
				// Item clones need at least three children, with a tk2dSprite on the first child
				// of children 1 and 2; both are set to sorting order 0.
				this.itemFiveObjs[i].transform.GetChild(1).GetChild(0).GetComponent<tk2dSprite>().SortingOrder = 0;
				this.itemFiveObjs[i].transform.GetChild(2).GetChild(0).GetComponent<tk2dSprite>().SortingOrder = 0;
				// Item clones grow from zero to 0.8 over 0.2 s.
				this.itemFiveObjs[i].transform.localScale = Vector3.zero;
				float itemScale = 0.8f;
				iTween.ScaleTo(this.itemFiveObjs[i].gameObject, iTween.Hash(new object[]
				{
					"x",
					itemScale,
					"y",
					itemScale,
					"z",
					itemScale,
					"time",
					0.2f,
					"islocal",
					true,
					"easetype",
					iTween.EaseType.linear
				}));
			}
			if (this.uniformFiveObjs[i] != null)
			{
				this.uniformFiveObjs[i].SetActive(true);
				this.outlineFiveObjs[i].SetActive(true);
				Vector3 uniformPos = slotPositions[i];
				uniformPos.z = -50f;
				this.outlineFiveObjs[i].transform.localPosition = uniformPos;
				uniformPos.z += -5f;
				this.uniformFiveObjs[i].transform.localPosition = uniformPos;
				// Uniform panels take the slot's x and y but keep their own z, then grow to 0.8.
				// The model and outline grow to 0.5.
				uniformPos.z = this.uniformPanels[i].transform.localPosition.z;
				this.uniformPanels[i].transform.localPosition = uniformPos;
				this.uniformPanels[i].transform.localScale = Vector3.zero;
				this.uniformFiveObjs[i].transform.GetChild(0).localScale = Vector3.zero;
				this.outlineFiveObjs[i].transform.localScale = Vector3.zero;
				float uniformScale = 0.5f;
				iTween.ScaleTo(this.uniformFiveObjs[i].transform.GetChild(0).gameObject, iTween.Hash(new object[]
				{
					"x",
					uniformScale,
					"y",
					uniformScale,
					"z",
					uniformScale,
					"time",
					0.2f,
					"islocal",
					true,
					"easetype",
					iTween.EaseType.linear
				}));
				iTween.ScaleTo(this.outlineFiveObjs[i].gameObject, iTween.Hash(new object[]
				{
					"x",
					uniformScale,
					"y",
					uniformScale,
					"z",
					uniformScale,
					"time",
					0.2f,
					"islocal",
					true,
					"easetype",
					iTween.EaseType.linear
				}));
				iTween.ScaleTo(this.uniformPanels[i], iTween.Hash(new object[]
				{
					"x",
					0.8f,
					"y",
					0.8f,
					"z",
					0.8f,
					"time",
					0.2f,
					"islocal",
					true,
					"easetype",
					iTween.EaseType.linear
				}));
			}
			if (this.formationFiveObjs[i] != null)
			{
				this.formationFiveObjs[i].SetActive(true);
				Vector3 formationPos = slotPositions[i];
				formationPos.z = -1.1f;
				this.formationFiveObjs[i].transform.localPosition = formationPos;
				this.formationFiveObjs[i].transform.localScale = Vector3.one * 0.8f;
				// Formation panels follow the same rule. The formation clone itself is set to 0.8,
				// while its first child grows from zero to 0.5.
				formationPos.z = this.formationPanels[i].transform.localPosition.z;
				this.formationPanels[i].transform.localPosition = formationPos;
				this.formationPanels[i].transform.localScale = Vector3.zero;
				this.formationFiveObjs[i].transform.GetChild(0).localScale = Vector3.zero;
				this.formationFiveObjs[i].transform.GetChild(0).GetChild(0).localPosition = Vector3.right;
				float formationScale = 0.5f;
				iTween.ScaleTo(this.formationFiveObjs[i].transform.GetChild(0).gameObject, iTween.Hash(new object[]
				{
					"x",
					formationScale,
					"y",
					formationScale,
					"z",
					formationScale,
					"time",
					0.2f,
					"islocal",
					true,
					"easetype",
					iTween.EaseType.linear
				}));
				iTween.ScaleTo(this.formationPanels[i], iTween.Hash(new object[]
				{
					"x",
					0.8f,
					"y",
					0.8f,
					"z",
					0.8f,
					"time",
					0.2f,
					"islocal",
					true,
					"easetype",
					iTween.EaseType.linear
				}));
			}
		}
		yield break;
	}

	/// <summary>
	/// The model is loaded from Resources and instantiated under the create anchor only once. Later
	/// calls reuse it and only apply the new uniform number.
	/// </summary>
	public void ChangeCharaMaterial(int _uniformNo, bool _isFemale)
	{
		if (this.uniformObj == null)
		{
			this.uniformObj = UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load(ResourceName.CHARA_UNIFORM_NO_OUT_LINE), this.uniformObjCreateAnchor.position, Quaternion.identity, this.uniformObjCreateAnchor).GetComponent<CharaUniform>();
			this.uniformObj.transform.SetLocalScale(1f, 1f, 1f);
		}
		this.uniformObj.SetUniform(_uniformNo, _isFemale, true, false, 0);
	}

	/// <summary>
	/// Tells SceneManager that closing has finished, then hides the whole screen.
	/// </summary>
	public void Hide()
	{
		SingletonCustom<SceneManager>.Instance.CloseComplete();
		this.active.SetActive(false);
	}

	/// <summary>
	/// Builds the spinning item display under rotation root 0. A new front/back pair is
	/// instantiated only when itemObj is null, so callers must destroy the old pair before a
	/// different item number is passed.
	/// </summary>
	public void CreateItem(int _no)
	{
		// Gives the root a fixed tilt of 10, -10 and 35 degrees before it is scaled in.
		this.rootObjOperation[0].transform.SetEulerAngles(10f, -10f, 35f);
		float itemScale = 1f;
		if (this.itemObj == null)
		{
			this.itemObj = SingletonCustom<ItemListManager>.Instance.InstantiateObj<GameObject>(_no, this.rootObjOperation[0].transform.position, Quaternion.identity);
			this.itemObj.transform.parent = this.rootObjOperation[0].transform;
			this.itemObj.transform.SetLocalPosition(0f, 0f, 0f);
			this.itemObj.transform.SetLocalScale(itemScale, itemScale, itemScale);
			this.backItemObj = SingletonCustom<ItemListManager>.Instance.InstantiateObj<GameObject>(_no, this.rootObjOperation[0].transform.position, Quaternion.identity);
			this.backItemObj.transform.parent = this.rootObjOperation[0].transform;
			this.backItemObj.transform.SetLocalPosition(0f, 0f, 0f);
			this.backItemObj.transform.SetLocalScale(itemScale, itemScale, itemScale);
			// The front copy sits 17 units toward the camera and the back copy 17 units away,
			// turned 180 degrees, so the item shows a face from either side as the root spins.
			this.itemObj.transform.AddPositionZ(-OFFSET_ITEM_POS);
			this.backItemObj.transform.AddPositionZ(OFFSET_ITEM_POS);
			this.backItemObj.transform.AddLocalEulerAnglesY(180f);
		}
		// The root starts at zero scale and grows to 1 over 0.2 s after a 0.1 s delay.
		this.rootObjOperation[0].transform.localScale = Vector3.zero;
		iTween.ScaleTo(this.rootObjOperation[0].gameObject, iTween.Hash(new object[]
		{
			"x",
			1,
			"y",
			1,
			"z",
			1,
			"time",
			0.2f,
			"easetype",
			iTween.EaseType.linear,
			iTween.PARAM_LIST.DELAY,
			0.1f
		}));
		// The plate takes its tint from the item's ItemData panelColor, so every item prefab needs
		// an ItemData component.
		this.itemPlate.material.color = this.itemObj.GetComponent<ItemData>().panelColor;
		// Both copies' Panel sprites get sorting order -1, which draws them behind sprites at
		// order 0.
		this.itemObj.transform.Find("Panel").GetComponent<tk2dSprite>().SortingOrder = -1;
		this.backItemObj.transform.Find("Panel").GetComponent<tk2dSprite>().SortingOrder = -1;
		// The plate's parent copies the front item's local rotation, and the plate then grows to
		// 150 on each axis after the same 0.1 s delay.
		this.itemPlate.transform.parent.localEulerAngles = this.itemObj.transform.localEulerAngles;
		this.itemPlate.gameObject.SetActive(true);
		iTween.ScaleTo(this.itemPlate.gameObject, iTween.Hash(new object[]
		{
			"x",
			150f,
			"y",
			150f,
			"z",
			150f,
			"time",
			0.2f,
			"easetype",
			iTween.EaseType.linear,
			iTween.PARAM_LIST.DELAY,
			0.1f
		}));
		if (this.isFive)
		{
			// The whole item root is cloned into the current capsule's slot and hidden. The grid
			// sets the clone's position and scale explicitly when it is shown.
			this.itemFiveObjs[this.sceneGacha.getFiveCapsuleNo] = UnityEngine.Object.Instantiate<GameObject>(this.rootObjOperation[0].gameObject);
			this.itemFiveObjs[this.sceneGacha.getFiveCapsuleNo].transform.parent = this.fiveAnchor;
			this.itemFiveObjs[this.sceneGacha.getFiveCapsuleNo].SetActive(false);
		}
	}

	/// <summary>
	/// Places the first four players of formation _no on the miniature field. x = left + (right -
	/// left) * pos.x, and y = bottom + (top - bottom) * pos.y * 2. With anchors at x ±200 and y
	/// ±300, pos (0.25, 0.25) gives (-100, 0). Both playerData and playerObj need at least four
	/// entries.
	/// </summary>
	private void ShowField(int _no)
	{
		PlayerData[] playerData = SingletonCustom<FormationListManager>.Instance.GetPlayerData(_no);
		for (int i = 0; i < 4; i++)
		{
			// The sprite name comes from PositionTypeTexName, with the player's swimType as the
			// row and column 1.
			this.playerObj[i].playerTex.SetSprite(GameDataParams.PositionTypeTexName[(int)playerData[i].swimType, 1]);
			this.playerObj[i].transform.SetLocalPositionX((this.fieldUpperRightAnchor.localPosition.x - this.fieldLowerLeftAnchor.localPosition.x) * playerData[i].pos.x + this.fieldLowerLeftAnchor.localPosition.x);
			this.playerObj[i].transform.SetLocalPositionY((this.fieldUpperRightAnchor.localPosition.y - this.fieldLowerLeftAnchor.localPosition.y) * playerData[i].pos.y * 2f + this.fieldLowerLeftAnchor.localPosition.y);
		}
		if (this.isFive)
		{
			this.formationFiveObjs[this.sceneGacha.getFiveCapsuleNo] = UnityEngine.Object.Instantiate<GameObject>(this.rootObjOperation[2].gameObject);
			this.formationFiveObjs[this.sceneGacha.getFiveCapsuleNo].transform.parent = this.fiveAnchor;
			this.formationFiveObjs[this.sceneGacha.getFiveCapsuleNo].SetActive(false);
		}
	}

	private void Update()
	{
	}

	/// <summary>
	/// Rotation runs only after isRotWait is cleared. In five-draw mode, a touch that starts inside
	/// hitCheckArea rotates both uniform preview copies by the drag delta until release. A drag of
	/// Δx turns them by -Δx degrees about world Y, and a drag of Δy turns them by Δy degrees about
	/// world X.
	/// </summary>
	private void FixedUpdate()
	{
		if (this.isRotWait)
		{
			return;
		}
		if (this.isFive)
		{
			if (this.outlineRotObj != null)
			{
				// isTouch latches when a touch begins on the hit area, stays set while the touch
				// is held even outside the area, and clears on release.
				if (SingletonCustom<TouchManager>.Instance.TouchFlg(0))
				{
					if (SingletonCustom<TouchManager>.Instance.CheckHitObject(this.hitCheckArea, 0))
					{
						this.isTouch = true;
					}
				}
				else
				{
					this.isTouch = false;
				}
				if (this.isTouch)
				{
					CalcManager.mCalcVector3.x = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
					CalcManager.mCalcVector3.y = -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x;
					CalcManager.mCalcVector3.z = 0f;
					this.detailRotObj.transform.Rotate(CalcManager.mCalcVector3, Space.World);
					this.outlineRotObj.transform.Rotate(CalcManager.mCalcVector3, Space.World);
					return;
				}
			}
		}
		else if (this.sceneGacha.GetGetItemType() == Scene_Gacha.GetItemType.UNIFORM || this.sceneGacha.GetGetItemType() == Scene_Gacha.GetItemType.ITEM)
		{
			// In single mode, uniforms and items spin at 40 degrees per second about world up.
			// Inside FixedUpdate Time.deltaTime is the fixed step, so a 0.02 s step turns 0.8
			// degrees. The type's integer value selects the root, so the enum order must match the
			// array order (item root 0, uniform root 1), and the outline also spins for items.
			this.rootObjOperation[(int)this.sceneGacha.GetGetItemType()].Rotate(Vector3.up * 40f * Time.deltaTime, Space.World);
			this.outLineUniformObj.transform.Rotate(Vector3.up * 40f * Time.deltaTime, Space.World);
		}
	}

	public CharaUniform GetUniformObj()
	{
		return this.uniformObj;
	}

	public Transform GetUniformObjAnchor()
	{
		return this.uniformObjAnchor;
	}

	public GameObject GetFormationObj()
	{
		return this.formationFieldObj;
	}

	[SerializeField]
	private Scene_Gacha sceneGacha;

	[SerializeField]
	private GameObject active;

	/// <summary>
	/// Front copy of the current item prize, paired with backItemObj; both are children of rotation
	/// root 0.
	/// </summary>
	private GameObject itemObj;

	private GameObject backItemObj;

	/// <summary>
	/// Hidden per-slot clones filled during a five-draw and indexed by capsule number. Each of the
	/// four arrays is read by the grid layout and the detail view.
	/// </summary>
	private GameObject[] itemFiveObjs = new GameObject[5];

	private GameObject[] uniformFiveObjs = new GameObject[5];

	private GameObject[] outlineFiveObjs = new GameObject[5];

	private GameObject[] formationFiveObjs = new GameObject[5];

	/// <summary>
	/// Preview copy shown in the detail panel. It is destroyed, and set to null, when the panel
	/// closes.
	/// </summary>
	private GameObject detailRotObj;

	private GameObject outlineRotObj;

	private bool isTouch;

	/// <summary>
	/// Starts true, so every guarded button stays locked until a reveal sequence finishes.
	/// </summary>
	private bool waitFlg = true;

	/// <summary>
	/// Starts true, so FixedUpdate does nothing before a reveal begins.
	/// </summary>
	private bool isRotWait = true;

	private bool isCanDetailView = true;

	[SerializeField]
	[Header("5連リザルトユニ_タッチ範囲")]
	private GameObject hitCheckArea;

	private CharaUniform uniformObj;

	[SerializeField]
	[Header("ユニフォームオブジェクトアンカー")]
	private Transform uniformObjAnchor;

	[SerializeField]
	[Header("ユニフォームオブジェクト生成アンカー")]
	private Transform uniformObjCreateAnchor;

	[SerializeField]
	[Header("アウトライン用ユニフォームオブジェクト")]
	private GameObject outLineUniformObj;

	/// <summary>
	/// Needs at least three roots: 0 for items, 1 for uniforms and 2 for formations, as CreateItem,
	/// ShowFive and ShowField use them.
	/// </summary>
	[SerializeField]
	[Header("オブジェクト回転操作ルート")]
	private Transform[] rootObjOperation;

	/// <summary>
	/// Indexed by rarity in single mode; ShowFive also uses indexes 1 and 2 directly, so at least
	/// three entries are needed.
	/// </summary>
	[SerializeField]
	[Header("エフェクト")]
	private ParticleSystem[] openEffect;

	[SerializeField]
	[Header("タイトル(強化アイテム)")]
	private GameObject titleItemGet;

	[SerializeField]
	[Header("タイトル(ユニフォーム)")]
	private GameObject titleUniformGet;

	[SerializeField]
	[Header("タイトル(フォーメーション)")]
	private GameObject titleFormationGet;

	[SerializeField]
	[Header("タイトル(5連)")]
	private GameObject titleFiveGet;

	[SerializeField]
	[Header("5連リザルトアンカー")]
	private Transform fiveAnchor;

	[SerializeField]
	[Header("5連アイテム詳細ダイアログ")]
	private GameObject fiveDetailObj;

	[SerializeField]
	[Header("色")]
	private GameObject color;

	[SerializeField]
	[Header("アイテム名")]
	private GameObject itemName;

	[SerializeField]
	[Header("アイテム名テキスト")]
	private TextMeshPro itemNameText;

	[SerializeField]
	[Header("アイテム名背景")]
	private tk2dSlicedSprite itemNameBack;

	[SerializeField]
	[Header("ステータステキスト")]
	private TextMeshPro itemStatusText;

	[SerializeField]
	[Header("ステータス背景")]
	private tk2dSlicedSprite itemStatusBack;

	[SerializeField]
	[Header("アイテムレア度")]
	private GameObject itemRare;

	/// <summary>
	/// At least three stars are needed, since the layout and reveal steps address indexes 0 to 2.
	/// </summary>
	[SerializeField]
	[Header("レア度(星)")]
	private tk2dSprite[] rareStar;

	[SerializeField]
	[Header("強化アイテム説明")]
	private GameObject itemDesc;

	[SerializeField]
	[Header("強化アイテム説明テキスト")]
	private TextMeshPro itemDescText;

	[SerializeField]
	[Header("強化アイテムプレート")]
	private MeshRenderer itemPlate;

	[SerializeField]
	[Header("ユニフォーム用パネル")]
	private GameObject[] uniformPanels = new GameObject[5];

	[SerializeField]
	[Header("フォーメーション用パネル")]
	private GameObject[] formationPanels = new GameObject[5];

	[SerializeField]
	[Header("フィールド左下アンカー")]
	private Transform fieldLowerLeftAnchor;

	[SerializeField]
	[Header("フィールド右上アンカー")]
	private Transform fieldUpperRightAnchor;

	/// <summary>
	/// ShowField writes the first four entries.
	/// </summary>
	[SerializeField]
	[Header("選手のオブジェクト")]
	private PositionCheckPlayerData[] playerObj;

	[SerializeField]
	[Header("フォーメーションフィールドオブジェクト")]
	private GameObject formationFieldObj;

	[SerializeField]
	[Header("タイトルボタン")]
	private GameObject titleBt;

	[SerializeField]
	[Header("リトライボタン")]
	private GameObject retryBt;

	[SerializeField]
	[Header("ポイント獲得ボタン")]
	private ObjectStress pointGetBt;

	[SerializeField]
	[Header("アイテム詳細とじるボタン")]
	private GameObject detailCloseBtn;

	[SerializeField]
	[Header("１回ボタン")]
	private GameObject gacha1Btn;

	[SerializeField]
	[Header("５回ボタン")]
	private GameObject gacha5Btn;

	[SerializeField]
	[Header("背景フェード")]
	private tk2dSprite backFade;

	/// <summary>
	/// Set by Show5Item for the first capsule. It switches CreateItem, the uniform branch and
	/// ShowField into storing clones, and switches FixedUpdate to touch rotation.
	/// </summary>
	private bool isFive;

	private bool isDetailView;

	private bool isDetailRot;

	[SerializeField]
	[Header("所持ポイント")]
	private HavePointDisplay havePointDisplay;

	[SerializeField]
	[Header("ポイント獲得ボタン")]
	private tk2dButtonController getPointBtn;

	private float getPointBtnUpdateTime;

	private Color colorTemp;

	/// <summary>
	/// The scale each star starts at before shrinking to 1 during its reveal.
	/// </summary>
	private float STAR_EXPAND_SACLE = 5f;

	/// <summary>
	/// Distance along z between the front and back item copies and the root's centre.
	/// </summary>
	private const float OFFSET_ITEM_POS = 17f;
}
