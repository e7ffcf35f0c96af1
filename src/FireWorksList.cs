/*
 * Keeps the firework objects that FireWorksManager clones from. Start scales each entry's particle
 * systems once, and the entries can be looked up by index or by the object of an entry's first
 * particle system.
 */
using System;
using UnityEngine;

public class FireWorksList : MonoBehaviour
{
	// 花火エフェクトリスト
	[SerializeField, Header("花火エフェクトリスト")] private FireWorksEffect[] fireWorksList = null;

	// 花火の大きさ
	[SerializeField, Header("花火の大きさ")] public Single effectScale = 1f;

	// Use this for initialization
	void Start()
	{
		for (Int32 ii = 0; ii < fireWorksList.Length; ii++)
		{
			fireWorksList[ii].Init();
			// 最初の花火生成時は大きさを変える
			for (Int32 jj = 0; jj < fireWorksList[ii].GetParticleNum(); jj++)
			{
				fireWorksList[ii].GetParticle()[jj].transform.localScale *= effectScale;
				// With effectScale 2, a local scale of 1 becomes 2 and a gravity multiplier of 0.5
				// becomes 1. Clones made later from these entries copy the scaled values.
				fireWorksList[ii].GetData()[jj].gravityModifierMultiplier *= effectScale;
			}
		}
	}

	// 現在再生している花火の色を変える
	public void FireWorksChange(Int32 no, Vector4 startColor)
	{
		for (Int32 ii = 0; ii < fireWorksList[no].GetParticleNum(); ii++)
		{
			// This writes to the list entry itself, so it affects entry no and clones made from it
			// afterwards.
			fireWorksList[no].GetData()[ii].startColor = new Color(startColor.x, startColor.y, startColor.z, startColor.w);
		}
	}

	public Int32 FireworksTypeNum { get { return fireWorksList.Length; } }

	// 花火エフェクトの取得
	public FireWorksEffect GetFireworks(Int32 _index)
	{
		return fireWorksList[_index];
	}
	// 花火エフェクトの取得
	public FireWorksEffect GetFireworks(GameObject _obj)
	{
		for (Int32 ii = 0; ii < fireWorksList.Length; ii++)
		{
			if (fireWorksList[ii].GetParticle()[0].gameObject == _obj)
			{
				return fireWorksList[ii];
			}
		}

		// Returns entry 0 when no entry's first particle system sits on _obj.
		return fireWorksList[0];
	}

}
