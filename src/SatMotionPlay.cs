using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SatMotion の再生（キャラクターのオブジェクトに付ける）
/// 使い方 : SatMotionPlay.Add(owner) で付け、SetMotion(m).SetLoop(n) → Play()。
/// 時間は自動では進まず、所有者が毎フレーム UpdateMethod(再生速度) を呼んで進める。
/// IsLoopEnd・IsNextMotion は直前の UpdateMethod で起きたことを表す（次の UpdateMethod まで）
/// </summary>
public class SatMotionPlay : MonoBehaviour
{
	/// <summary>
	/// 再生中のモーション
	/// </summary>
	private SatMotion motion;
	/// <summary>
	/// ループ回数（-1 で無限、0 で1回だけ再生、n で最初の再生の後 n 回繰り返す）
	/// </summary>
	private int loopNum;
	/// <summary>
	/// 繰り返した回数
	/// </summary>
	private int loopCount;
	/// <summary>
	/// 今の1回の中での再生時間（秒）
	/// </summary>
	private float playTime;
	/// <summary>
	/// 今いるキーフレーム区間の番号
	/// </summary>
	private int keyFrameNo;
	/// <summary>
	/// 再生中か（最後のループが終わると false）
	/// </summary>
	private bool isPlay;
	/// <summary>
	/// 一時停止中か（Clear・Play では解除しない。Resume で解除する）
	/// </summary>
	private bool isPause;
	/// <summary>
	/// 今のループで止めるか
	/// </summary>
	private bool isStopAtNowLoop;
	private bool isLoopEnd;
	private bool isNextMotion;
	/// <summary>
	/// ボーンのパス → Transform（見つからなければ null）
	/// </summary>
	private Dictionary<string, Transform> boneDic = new Dictionary<string, Transform>();

	/// <summary>
	/// 直前の更新で1回分の再生が終わったか（ループの区切り、または最後まで再生した）
	/// </summary>
	public bool IsLoopEnd
	{
		get { return isLoopEnd; }
	}

	/// <summary>
	/// 直前の更新で次の動作（次のキーフレーム区間）に移ったか
	/// </summary>
	public bool IsNextMotion
	{
		get { return isNextMotion; }
	}

	/// <summary>
	/// _owner のゲームオブジェクトに再生コンポーネントを付ける
	/// </summary>
	public static SatMotionPlay Add(Component _owner)
	{
		return _owner.gameObject.AddComponent<SatMotionPlay>();
	}

	/// <summary>
	/// モーションを設定する（再生位置は先頭に戻る。再生は Play で始める）
	/// </summary>
	public SatMotionPlay SetMotion(SatMotion _motion)
	{
		motion = _motion;
		ResetPlayPos();
		return this;
	}

	/// <summary>
	/// ループ回数を設定する（-1 で無限、0 で1回だけ）
	/// </summary>
	public SatMotionPlay SetLoop(int _loopNum)
	{
		loopNum = _loopNum;
		return this;
	}

	/// <summary>
	/// 設定したモーションを先頭から再生する
	/// </summary>
	public void Play()
	{
		ResetPlayPos();
		isPlay = motion != null;
		ApplyPose();
	}

	/// <summary>
	/// 一時停止
	/// </summary>
	public void Pause()
	{
		isPause = true;
	}

	/// <summary>
	/// 一時停止の解除
	/// </summary>
	public void Resume()
	{
		isPause = false;
	}

	/// <summary>
	/// 再生を止めてモーションとループ回数を消す（一時停止の状態はそのまま）
	/// </summary>
	public void Clear()
	{
		motion = null;
		loopNum = 0;
		isPlay = false;
		ResetPlayPos();
	}

	/// <summary>
	/// 今のループの終わりで再生を止める（以降は繰り返さない）
	/// </summary>
	public void StopAtNowLoop()
	{
		isStopAtNowLoop = true;
	}

	/// <summary>
	/// 再生を進める（所有者が毎フレーム呼ぶ）
	/// </summary>
	/// <param name="_speed">再生速度（1 で等速）</param>
	public void UpdateMethod(float _speed)
	{
		isLoopEnd = false;
		isNextMotion = false;

		if (!isPlay || isPause || motion == null)
		{
			return;
		}

		float length = motion.GetMotionPlayTime();
		playTime += Time.deltaTime * _speed;

		bool isWrap = false;
		while (playTime >= length)
		{
			// 1回分の再生が終わった
			isLoopEnd = true;
			if (!isStopAtNowLoop && (loopNum < 0 || loopCount < loopNum))
			{
				loopCount++;
				isWrap = true;
				keyFrameNo = 0;
				if (length <= 0.0f)
				{
					playTime = 0.0f;
					break;
				}
				playTime -= length;
			}
			else
			{
				// 最後のループが終わったので最後のポーズで止める
				playTime = Mathf.Max(length, 0.0f);
				isPlay = false;
				break;
			}
		}

		int no = motion.GetKeyFrameNo(playTime);
		if (!isPlay)
		{
			// 最後まで再生した時、終わりちょうどのキーフレームはループの終わりで、次の動作ではない
			while (no > 0 && motion.keyFrames[no].time >= length)
			{
				no--;
			}
		}
		if (no > keyFrameNo || (isWrap && no > 0))
		{
			isNextMotion = true;
		}
		keyFrameNo = no;

		ApplyPose();
	}

	/// <summary>
	/// 再生位置を先頭に戻す
	/// </summary>
	private void ResetPlayPos()
	{
		playTime = 0.0f;
		loopCount = 0;
		keyFrameNo = 0;
		isStopAtNowLoop = false;
		isLoopEnd = false;
		isNextMotion = false;
	}

	/// <summary>
	/// 今の再生時間のポーズをボーンに反映する（前後のキーフレームを補間）
	/// </summary>
	private void ApplyPose()
	{
		if (motion == null || motion.GetKeyFrameNum() == 0)
		{
			return;
		}

		int no = motion.GetKeyFrameNo(playTime);
		SatMotion.KeyFrame key = motion.keyFrames[no];
		SatMotion.KeyFrame next = (no + 1 < motion.GetKeyFrameNum()) ? motion.keyFrames[no + 1] : key;

		// 区間内の割合（最初のキーフレームより前・最後のキーフレームより後はそのポーズのまま）
		float rate = 0.0f;
		if (next != key && next.time > key.time)
		{
			rate = Mathf.Clamp01((playTime - key.time) / (next.time - key.time));
		}

		if (key.bones == null)
		{
			return;
		}
		for (int i = 0; i < key.bones.Length; i++)
		{
			SatMotion.BonePose pose = key.bones[i];
			if (pose == null)
			{
				continue;
			}
			Transform bone = GetBone(pose.path);
			if (bone == null)
			{
				continue;
			}

			// 次のキーフレームの同じボーン（並びが違う場合はこのキーフレームのまま）
			SatMotion.BonePose nextPose = pose;
			if (next.bones != null && i < next.bones.Length && next.bones[i] != null && next.bones[i].path == pose.path)
			{
				nextPose = next.bones[i];
			}

			bone.localPosition = Vector3.Lerp(pose.localPosition, nextPose.localPosition, rate);
			bone.localRotation = Quaternion.Lerp(Quaternion.Euler(pose.localEulerAngles), Quaternion.Euler(nextPose.localEulerAngles), rate);
		}
	}

	/// <summary>
	/// パスからボーンを探す（結果は覚えておく）
	/// </summary>
	private Transform GetBone(string _path)
	{
		string path = _path == null ? "" : _path;
		Transform bone;
		if (!boneDic.TryGetValue(path, out bone))
		{
			bone = path.Length == 0 ? transform : transform.Find(path);
			boneDic.Add(path, bone);
		}
		return bone;
	}
}
