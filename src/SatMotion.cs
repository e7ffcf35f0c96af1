using UnityEngine;

/// <summary>
/// キーフレームのモーションデータ（泳ぎ・飛び込み・ターンなどの動き1つ分）
/// キーフレームごとに各ボーンのローカル座標・回転を持ち、SatMotionPlay が時間で補間して再生する。
/// キーフレームの区切りが「次の動作」(SatMotionPlay.IsNextMotion) になる。
/// 全てのキーフレームは同じボーンを同じ順に並べること
/// </summary>
[System.Serializable]
public class SatMotion
{
	/// <summary>
	/// 1ボーンの姿勢
	/// </summary>
	[System.Serializable]
	public class BonePose
	{
		[Header("ボーンのパス（再生するオブジェクトからの相対。空ならそのオブジェクト自身）")]
		public string path = "";
		[Header("ローカル座標")]
		public Vector3 localPosition;
		[Header("ローカル回転（オイラー角）")]
		public Vector3 localEulerAngles;
	}

	/// <summary>
	/// キーフレーム（その時間のポーズ）
	/// </summary>
	[System.Serializable]
	public class KeyFrame
	{
		[Header("時間（秒、0 ～ 再生時間）")]
		public float time;
		[Header("ボーンの姿勢")]
		public BonePose[] bones = new BonePose[0];
	}

	/// <summary>
	/// 1回の再生時間（秒）
	/// </summary>
	[Header("再生時間（秒）")]
	public float playTime;

	/// <summary>
	/// キーフレーム（時間の早い順）。無ければ時間だけ進む
	/// </summary>
	[Header("キーフレーム（時間順）")]
	public KeyFrame[] keyFrames = new KeyFrame[0];

	/// <summary>
	/// 1回の再生時間（秒、速度1のとき）
	/// </summary>
	public float GetMotionPlayTime()
	{
		return playTime;
	}

	/// <summary>
	/// キーフレームの数
	/// </summary>
	public int GetKeyFrameNum()
	{
		return keyFrames == null ? 0 : keyFrames.Length;
	}

	/// <summary>
	/// _time（秒）が何番目のキーフレームからの区間か（最初のキーフレームより前は 0）
	/// </summary>
	public int GetKeyFrameNo(float _time)
	{
		int no = 0;
		for (int i = 1; i < GetKeyFrameNum(); i++)
		{
			if (keyFrames[i].time > _time)
			{
				break;
			}
			no = i;
		}
		return no;
	}
}
