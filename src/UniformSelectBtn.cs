/*
 * Drives one tile of the uniform grid. SetData stores the tile's index and uniform id, wires the
 * frame click to the owner's callback, and sets the lock and fade visuals. ChangeCharaMaterial
 * dresses a character model that is spawned under charaAnchor on first use. The lock background's
 * active state serves as the unlock flag: IsUnlock reads it, and SetUnlockData and Unlock change
 * it.
 */
using UnityEngine;

public class UniformSelectBtn : MonoBehaviour {
	//キャラサイズ
	readonly Vector3 CHARACTER_SIZE = new Vector3(290, 290, 290);
	//プレビューキャラアングル
	readonly Vector3 PREVIEW_ANGLE = new Vector3(0, 180, 0);
	//ボタンコールバック
	public delegate void BtnCallBack(int _no, int _racketNo);

	// ユニフォームデータ
	private CharaUniform charaUniform;

	//キャラアンカー
	[SerializeField, Header("キャラアンカー")]
	private Transform charaAnchor;
	//キャラメッシュを入れておく変数
	private Mesh tempMaleMesh;
	//ボタンフレーム
	[SerializeField, Header("フレーム")]
	private tk2dButtonController frame;
	//鍵背景
	[SerializeField, Header("鍵背景")]
	private GameObject lockObjBack;
	//鍵
	[SerializeField, Header("鍵")]
	private tk2dSprite lockObj;
	//フェード
	[SerializeField, Header("使用可能が0のときのフェード")]
	private tk2dSprite noUseFade;
	//センターポジション補正値
	private Vector3 centerPosCorr;
	//ボタン番号
	private int btnNo;
	//ユニフォームID
	private int uniformNo;
	//アンロックフラグ
	private bool isUnlock;
	//ボタンコールバック
	private BtnCallBack btnCallBack;

	void Start() 
	{
		centerPosCorr = Vector3.forward * CHARACTER_SIZE.z * 0.5f + Vector3.down * CHARACTER_SIZE.y * 0.175f;
	}

	private void OnEnable()
	{
		// An unlocked tile fades when owned minus in-use is zero or less (owned 2, used 2 fades
		// it), unless it is the current selection; a locked tile never fades. The check runs again
		// on every enable.
		if (isUnlock)
		{
			if (GameSaveData.GetUniformHaveNum(uniformNo) - GameSaveData.GetUniformUseNumList(uniformNo) <= 0)
			{
				noUseFade.gameObject.SetActive(true);
			}
			else
			{
				noUseFade.gameObject.SetActive(false);
			}

			if (uniformNo == GetSelectUniformNo())
			{
				noUseFade.gameObject.SetActive(false);
			}
		}
		else
		{
			noUseFade.gameObject.SetActive(false);
		}

	}
	//オブジェクトを作る
	public void SetData(int _no, int _uniformNo, bool _isFemale, BtnCallBack _btnCallBack, bool _unlock)
	{
		btnNo = _no;
		uniformNo = _uniformNo;
		isUnlock = _unlock;
		ChangeCharaMaterial(uniformNo, _isFemale);
		frame.RemoveClickEvent();
		// The lambda reads btnNo and uniformNo when clicked, so it uses the latest SetData values;
		// RemoveClickEvent first keeps repeated calls from stacking handlers.
		frame.AddClickEvent(()=> {
			_btnCallBack.Invoke(btnNo, uniformNo);
		});
		lockObjBack.gameObject.SetActive(!_unlock);

		if (GameDataParams.UNIFORM_UNLOCK_DESC.ContainsKey(_uniformNo)
			|| GameDataParams.UNIFORM_1VS1_UNLOCK_DESC.ContainsKey(_uniformNo)
			|| GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_DESC.ContainsKey(_uniformNo))
		{
			// Uniforms listed in the three unlock tables get a tinted lock; other uniforms keep
			// the prefab colour.
			lockObj.color = new Color(244 / 255.0f, 1.0f, 87 / 255.0f);
		}

		if (isUnlock)
		{
			if (GameSaveData.GetUniformHaveNum(uniformNo) - GameSaveData.GetUniformUseNumList(uniformNo) <= 0)
			{
				noUseFade.gameObject.SetActive(true);
			}
			else
			{
				noUseFade.gameObject.SetActive(false);
			}

			if (uniformNo == GetSelectUniformNo())
			{
				noUseFade.gameObject.SetActive(false);
			}
		}
		else
		{
			noUseFade.gameObject.SetActive(false);
		}
	}
	// 選択ユニフォームデータ取得
	private int GetSelectUniformNo()
	{
		// Picks the same save slot as the scene's SelectUniformNo, so the fade check sees the same
		// selection.
		if (GameSaveData.IsEditSchoolData())
		{
			return GameSaveData.GetSchoolEditSelectUniformNo();
		}
		else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
		{
			return GameSaveData.GetSelectUniformNo(-1);
		}
		return GameSaveData.GetSelectUniformNo(GameSaveData.GetUniformSelectPlayrNo());
	}

	//アンロックデータを渡す
	public void SetUnlockData(bool _unlock)
    {
		lockObjBack.gameObject.SetActive(!_unlock);
	}

	public void ChangeCharaMaterial(int _uniformNo, bool _isFemale)
	{
		// The model is loaded from Resources once per tile and reused; later calls only change the
		// uniform and gender.
		if (charaUniform == null)
        {
			charaUniform = Instantiate((GameObject)Resources.Load(ResourceName.CHARA_UNIFORM), charaAnchor.position, Quaternion.identity, charaAnchor).GetComponent<CharaUniform>();
			charaUniform.transform.SetLocalScale(1, 1, 1);
		}
		charaUniform.SetUniform(_uniformNo, _isFemale);
	}

	//アンロック
	public void Unlock()
    {
		lockObjBack.gameObject.SetActive(false);
	}

	// アンロックされているかどうか
	public bool IsUnlock()
	{
		// Unlocked means the lock background is inactive, so the result follows SetData,
		// SetUnlockData and Unlock.
		return !lockObjBack.gameObject.activeSelf;
	}

	//ボタン取得
	public tk2dButtonController Button()
	{
		return frame;
	}
}
