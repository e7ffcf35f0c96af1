/*
 * Shows one selectable uniform as a model with an outline copy, plus how many are owned and how
 * many remain usable. SetUniformNo drives each selection: it creates the outline model once and
 * builds the main model through ChangeCharaMaterial. It then resets both roots to yaw 200, reads
 * use and owned counts from GameSaveData, writes both counts to the texts and starts auto rotation
 * after a one-second delay. Each frame, Update turns a touch drag on hitCheckArea into rotation
 * and stops auto rotation. It applies every rotation to both roots in step so the outline stays
 * over the model.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// ユニフォーム変更
/// </summary>
public class UniformSelectManager : MonoBehaviour
{
	/// <summary>
	/// ユニフォーム回転ノード
	/// </summary>
	[Header("ユニフォーム回転操作ルート")]
	[SerializeField] private Transform rootUniformOperation;

	/// <summary>
	/// ユニフォーム回転ノード(アウトライン)
	/// </summary>
	[Header("ユニフォームアウトライン回転操作ルート")]
	[SerializeField] private Transform rootUniformOutlineOperation;

	/// <summary>
	/// CharaUniform
	/// </summary>
	private CharaUniform charaUniform = null;

	/// <summary>
	/// CharaUniformOutLine
	/// </summary>
	private CharaUniform charaUniformOutLine = null;

	/// <summary>
	/// tempMesh
	/// </summary>
	private  Mesh tempMaleMesh;

	/// <summary>
	/// 選択ユニフォーム番号
	/// </summary>
	private int selectUniformNo = 0;

	[Header("回転速度")]
	[SerializeField] private float ROT_SPEED = 0.5f;

	/// <summary>
	/// 回転インターバル時間
	/// </summary>
	private float rotIntervalTime = 0;

	/// <summary>
	/// タッチエリア
	/// </summary>
	[Header("タッチ範囲")]
	[SerializeField] private GameObject hitCheckArea = null;

	[Header("ユニフォーム所持数")]
	[SerializeField] private TextMeshPro batHaveNumText = null;

	[Header("ユニフォーム使用可能数")]
	[SerializeField] private TextMeshPro batCanUseNumText = null;

	/// <summary>
	/// タッチした状況
	/// </summary>
	private bool isTouch = false;

	/// <summary>
	/// 自動回転状況
	/// </summary>
	private bool isAutoRot = false;

	/// <summary>
	/// 使用数
	/// </summary>
	private int uniformUseNum = 0;

	/// <summary>
	/// 持っている数
	/// </summary>
	private int uniformHaveNum = 0;

	/// <summary>
	/// ユニフォームNo
	/// <param name="_no">ユニフォーム番号.</param>
	/// <param name="_nowUerNo">現在のユーザ番号.</param>
	/// </summary>
	public void SetUniformNo(int _no, int _nowUerNo, bool _isFemale)
	{
		//アウトライン用ユニフォームプレハブ
		if(charaUniformOutLine == null) {
			
			// This copy is created only on the first call, under the outline root; later calls
			// reuse it and change only the main model's uniform.
			charaUniformOutLine = Instantiate(Resources.Load<GameObject>(ResourceName.CHARA_UNIFORM), rootUniformOutlineOperation.position, Quaternion.identity, rootUniformOutlineOperation as Transform).GetComponent<CharaUniform>();
			charaUniformOutLine.transform.SetLocalScale(1f,1f,1f);

			//アウトラインにする
			charaUniformOutLine.SetMaterial(SingletonCustom<UniformListManager>.Instance.GetOutLineMat());
		}

		//ユニフォーム番号取得
		selectUniformNo = _no;

		//回転インターバル設定
		rotIntervalTime = 1;

		//ユニフォーム設定
		ChangeCharaMaterial(selectUniformNo, _isFemale);

		//ユニフォーム角度を設定
		rootUniformOperation.SetEulerAngles(0, 200, 0);
		// Both roots get the same angle so the outline stays aligned, and any rotation left from
		// the previous selection is discarded.
		rootUniformOutlineOperation.SetEulerAngles(0, 200, 0);

		//使用数を取得
		uniformUseNum = GameSaveData.GetUniformUseNumList(_no);

		//現在のユーザ最高選手が反映されないように
		if(_nowUerNo == _no)
		{
			// The current user's own uniform does not count against itself. For example, with 3
			// uses and 3 owned, the use count becomes 2, the text shows 1 remaining and
			// NotRestOfNum returns false.
			uniformUseNum--;
		}

		//持っている数を取得
		uniformHaveNum		= GameSaveData.GetUniformHaveNum(_no);

		//ユニフォーム数設定
		batHaveNumText.text = uniformHaveNum.ToString();
		// Remaining is owned minus used with no clamp, so it can show a negative number.
		batCanUseNumText.text = (uniformHaveNum - uniformUseNum).ToString();

		//自動回転
		isAutoRot = true;
	}

	private void Update()
	{
		//タッチした瞬間
		if(SingletonCustom<TouchManager>.Instance.TouchFlg(0)) {

			//判定オブジェクトにタッチしたら
			if(SingletonCustom<TouchManager>.Instance.CheckHitObject(hitCheckArea, 0)) {
				// A touch that misses the area leaves isTouch unchanged. Auto rotation, once
				// stopped here, resumes only on the next SetUniformNo.
				isTouch		= true;
				isAutoRot		= false;
			}
		}	
		else
		{
			//タッチしていないときは解除
			isTouch = false;
		}

		//タッチ中
		if(isTouch) {

			//座標x,yの差を取得する
			CalcManager.mCalcVector3.x = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
			// Vertical drag pitches around local x and horizontal drag yaws around local y,
			// negated. The shared CalcManager vector is overwritten before use.
			CalcManager.mCalcVector3.y = -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x;
			CalcManager.mCalcVector3.z = 0;
			rootUniformOperation.Rotate(CalcManager.mCalcVector3, Space.Self);
			rootUniformOutlineOperation.Rotate(CalcManager.mCalcVector3, Space.Self);
		}

		//自動回転
		if(isAutoRot) {

			//回転インターバルあるなら
			if(rotIntervalTime >= 0)
			{
				// This counts down from the 1 set in SetUniformNo, and spinning starts once the
				// value drops below zero.
				rotIntervalTime-=Time.deltaTime;
			}
			else {
				// Rotation is ROT_SPEED degrees per second; the default of 0.5 turns half a degree
				// each second.
				rootUniformOperation.Rotate(0, ROT_SPEED * Time.deltaTime, 0, Space.Self);
				rootUniformOutlineOperation.Rotate(0, ROT_SPEED * Time.deltaTime, 0, Space.Self);
			}
		}

	}

	/// <summary>
	/// ユニフォーム番号を変更
	/// <param name="_uniformNo">ユニフォーム番号.</param>
	/// </summary>
	public void ChangeCharaMaterial(int _uniformNo, bool _isFemale)
	{
		//ユニフォームプレハブ
		if(charaUniform == null) {
			
			// The main model is created lazily under the main root, with no outline. Calling this
			// method alone does not create the outline copy.
			charaUniform = Instantiate(Resources.Load<GameObject>(ResourceName.CHARA_UNIFORM_NO_OUT_LINE), rootUniformOperation.position, Quaternion.identity, rootUniformOperation as Transform).GetComponent<CharaUniform>();
			charaUniform.transform.SetLocalScale(1f,1f,1f);
		}

		//ユニフォーム設定
		charaUniform.SetUniform(_uniformNo, _isFemale, true, false, 0);
	}

	/// <summary>
	/// 使用しているのユニフォーム番号を取得する
	/// <returns>ユニフォーム番号.</returns>
	/// </summary>
	public int GetSelectUniformNo()
	{
		return selectUniformNo;
	}

	/// <summary>
	/// 余りがないのか
	/// <returns>余りがないか.</returns>
	/// </summary>
	public bool NotRestOfNum()
	{
		// Returns true when no uses remain; with 0 owned and 0 used it is true.
		return uniformUseNum >= uniformHaveNum;
	}
}
