/*
 * While playing, spawns randomly chosen, randomly coloured fireworks inside a BoxCollider2D area,
 * one every 1 / (createRate * 0.1) seconds. Spawning stops when createTime runs out, unless
 * looping. Each spawn is a FireWorksList clone, parented under fireWorksCreate, given a random
 * explosion time and colours, activated, and tracked in createEffectList. Destroyed entries are
 * dropped each frame, and FadeOut and Clear act on the tracked effects still alive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FireWorksManager : MonoBehaviour
{
	// 再生
	[SerializeField, Header("再生")] private Boolean isPlay = false;
	// ループ
	[SerializeField, Header("ループ")] private Boolean isLoop = false;

	// 花火の生成する時間
	[SerializeField, Header("花火の生成する時間")] public Single createTime = 1.0f;
	// 花火の生成頻度
	[SerializeField, Header("花火の生成頻度")] public Single createRate = 1.0f;

	// 花火リスト
	[SerializeField, Header("花火リスト")] private FireWorksList fireWorksList = null;

	// 生成された花火のリスト
	private List<FireWorksEffect> createEffectList = new List<FireWorksEffect>();

	// 花火が爆発するまでの時間
	[SerializeField, Header("花火が爆発するまでの時間")] public Single ExplosionRangeMin = 0.8f;
	public Single ExplosionRangeMax = 1.2f;

	// 赤色の範囲
	[SerializeField, Header("赤色の範囲")]
	[Range(0f, 1f)]
	public Single redColorMin = 0.5f;
	[SerializeField]
	[Range(0f, 1f)]
	public Single redColorMax = 1f;

	// 緑色の範囲
	[SerializeField, Header("緑色の範囲")]
	[Range(0f, 1f)]
	public Single greenColorMin = 0.5f;
	[SerializeField]
	[Range(0f, 1f)]
	public Single greenColorMax = 1f;

	// 青色の範囲
	[SerializeField, Header("青色の範囲")]
	[Range(0f, 1f)]
	public Single blueColorMin = 0.5f;
	[SerializeField]
	[Range(0f, 1f)]
	public Single blueColorMax = 1f;

	// 花火の生成場所　Boxcollider2Dによって範囲を変えることができる。
	[SerializeField, Header("BoxColliderで花火の出現範囲を指定できます")] public String hint = "";

	// 生成先
	[SerializeField, Header("生成先")] private GameObject fireWorksCreate = null;

    private Single height;
    private Single width;
    private Single nowTime;

    private ParticleSystem.MainModule effectData;
    private Quaternion rotate;

    // 色
    private Color startColor;

    // 生成する花火の種類
    private Int32 createFirworksType;

    /// <summary>
    /// Holds one flag per firework type, and Update only picks types whose flag is true.
    /// </summary>
    private Boolean[] isCreateEffective = null;

	// Use this for initialization
	void Start()
	{
		// 生成する無職の初期化
		nowTime = 1f / (createRate * 0.1f);

		// 動的確保
		isCreateEffective = new bool[fireWorksList.FireworksTypeNum];

		// 生成可能にする
		for (Int32 ii = 0; ii < isCreateEffective.Length; ii++)
		{
			isCreateEffective[ii] = true;
		}
	}

	void OnDisable()
	{
		// Disabling the manager destroys all tracked fireworks.
		Clear();
	}

	// Update is called once per frame
	void Update()
	{
		// 再生していないとき
		if (!isPlay)
		{
			return;
		}

		// 生成時間をカウント
		createTime -= Time.deltaTime;

		// 生成時間がゼロ以下の場合
		if (!isLoop && createTime <= 0f)
		{
			// createTime keeps counting down while looping, and it only halts spawning when isLoop
			// is false.
			return;
		}

		// 花火の戦うできる範囲の取得
		width = GetComponent<BoxCollider2D>().size.x / 2;
		// x spans half the box width on each side of this object, and y runs from its position up
		// the full box height. With size (4, 3), x is in -2..2 and y in 0..3. The collider offset
		// is not used.
		height = GetComponent<BoxCollider2D>().size.y;

		// 花火生成
		if (nowTime > (1f / (createRate * 0.1f)))
		{
			// 生成色で生成する
			do
			{
				// With createRate 1 the interval is 10 s. Start sets nowTime to exactly that
				// value, so the first spawn comes one frame after playback starts. This loop needs
				// at least one enabled type to end.
				createFirworksType = UnityEngine.Random.Range(0, fireWorksList.FireworksTypeNum);

			} while (!isCreateEffective[createFirworksType]);

			// 花火の生成処理
			createEffectList.Add(Instantiate(fireWorksList.GetFireworks(createFirworksType).gameObject, transform.position + new Vector3((UnityEngine.Random.Range(-width, width)), UnityEngine.Random.Range(0f, height), 0), rotate).GetComponent<FireWorksEffect>());
			// 花火の初期化
			createEffectList[createEffectList.Count - 1].Init();

			// 消失のために加工
			createEffectList[createEffectList.Count - 1].transform.parent = fireWorksCreate.transform;

			// 花火の爆発するまでの時間を設定する処理
			effectData = createEffectList[createEffectList.Count - 1].GetData()[0];
			// Only the first particle system's lifetime is scaled: with the default range, 2 s
			// becomes 1.6 to 2.4 s. Module structs write through to their particle system, so
			// changing this copy takes effect.
			effectData.startLifetimeMultiplier *= (UnityEngine.Random.Range(ExplosionRangeMin, ExplosionRangeMax));

			// 赤色
			startColor = new Color(UnityEngine.Random.Range(redColorMin, redColorMax), UnityEngine.Random.Range(greenColorMin, greenColorMax), UnityEngine.Random.Range(blueColorMin, blueColorMax), 1f);

			// The first system gets the colour drawn above. A later system gets a fresh colour if
			// its current colour is not pure white; otherwise it reuses the previous colour.
			// Systems coloured red, white, blue end up as A, A, B.
			for (Int32 ii = 0; ii < createEffectList[createEffectList.Count - 1].GetParticleNum(); ii++)
			{
				// 一つ目の花火は優先して変更する
				if (ii != 0)
				{
					// 白以外の色が割り当てられていたら新しい色にする
					if (createEffectList[createEffectList.Count - 1].GetColor(ii).r != 1f ||
						createEffectList[createEffectList.Count - 1].GetColor(ii).g != 1f ||
						createEffectList[createEffectList.Count - 1].GetColor(ii).b != 1f)
					{
						// 花火の色
						startColor = new Color(UnityEngine.Random.Range(redColorMin, redColorMax), UnityEngine.Random.Range(greenColorMin, greenColorMax), UnityEngine.Random.Range(blueColorMin, blueColorMax), 1f);
					}
				}

				// 花火の色を変える処理
				createEffectList[createEffectList.Count - 1].SetColor(ii, startColor);
			}

			// ActiveをFalseからTrueに変更する
			createEffectList[createEffectList.Count - 1].gameObject.SetActive(true);

			// 音処理
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.FIREWORKS_SHOOT_UP, false, 0f, 0.25f, 1f, 0);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.FIREWORKS_EXPLO, false, 0f, 1f, 1f, effectData.startLifetimeMultiplier);

			// カウントを初期化する
			nowTime = 0f;
		}

		nowTime += Time.deltaTime;

		// Unity reports destroyed objects as equal to null. Walking backwards lets RemoveAt run
		// without skipping entries.
		for (Int32 ii = createEffectList.Count - 1; ii >= 0; ii--)
		{
			if (createEffectList[ii] == null)
			{
				createEffectList.RemoveAt(ii);
			}
		}
	}

	public Boolean IsPlay
	{
		get { return isPlay; }
		set
		{
			// まだView表示していなくてtrueで更新される時
			if (!isPlay && value)
			{
				// Going from stopped to playing forgets the tracked effects without destroying
				// them, so FadeOut and Clear no longer reach them.
				createEffectList.Clear();
			}

			isPlay = value;
		}
	}
	public Boolean IsLoop
	{
		get { return isLoop; }
		set { isLoop = value; }
	}

	public void FadeOut(Single _speed)
	{
		for (Int32 ii = createEffectList.Count - 1; ii >= 0; ii--)
		{
			if (createEffectList[ii] != null)
			{
				createEffectList[ii].FadeOut(_speed);
			}
		}
	}

	public void Clear()
	{
		for (Int32 ii = createEffectList.Count - 1; ii >= 0; ii--)
		{
			if (createEffectList[ii] != null)
			{
				Destroy(createEffectList[ii].gameObject);
			}

			createEffectList.RemoveAt(ii);
		}
	}

	public Int32 FireworksTypeNum { get { return fireWorksList.FireworksTypeNum; } }

	// エフェクトを生成できるかチェック
	public void SetIsCreateEffective(Boolean _effective, Int32 _index)
	{
		// Out-of-range indices are logged and then clamped. With three types, index 5 sets type 2
		// and -1 sets type 0.
		if (!CalcManager.CheckRange(_index, 0, isCreateEffective.Length - 1, true))
		{
			Debug.Log("index is out of range : " + _index);
		}

		// 値を代入
		isCreateEffective[Mathf.Max(Mathf.Min(_index, isCreateEffective.Length - 1), 0)] = _effective;
	}

}
