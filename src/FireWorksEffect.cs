/*
 * Holds the particle systems of one firework and caches their main modules for colour access.
 * After FadeOut it shortens every live particle's remaining lifetime each frame. Init must run
 * before GetData, SetColor or GetColor are used, and Awake runs it.
 */
using System;
using UnityEngine;

public class FireWorksEffect : MonoBehaviour
{
	// パーティクルリスト
	[SerializeField, Header("パーティクルリスト")] private ParticleSystem[] particleList = null;

	/// <summary>
	/// Holds one main module per particleList entry at the same index. Writing to an element
	/// changes that particle system's settings.
	/// </summary>
	private ParticleSystem.MainModule[] data;
	private ParticleSystem.MinMaxGradient colorTemp;
	private ParticleSystem.Particle[] particles;
	private Boolean isFadeOut;
	private Single fadeOutSpeed;

	void Awake()
	{
		Init();
	}

	void Update()
	{
		if (isFadeOut)
		{
			for (Int32 ii = 0; ii < data.Length; ii++)
			{
				particles = new ParticleSystem.Particle[particleList[ii].particleCount];
				particleList[ii].GetParticles(particles);
				for (Int32 jj = 0; jj < particles.Length; jj++)
				{
					// This drains lifetime on top of normal aging. With speed 2, particles run out
					// about three times as fast as usual.
					particles[jj].remainingLifetime -= fadeOutSpeed * Time.deltaTime;
				}
				particleList[ii].SetParticles(particles, particles.Length);
			}
		}
	}

	// 初期化処理
	public void Init()
	{
		// 格納場所生成
		data = new ParticleSystem.MainModule[particleList.Length];

		// パーティクルのメインモジュールを代入
		for (Int32 ii = 0; ii < data.Length; ii++)
		{
			data[ii] = particleList[ii].main;
		}
	}

	public ParticleSystem.MainModule[] GetData()
	{
		return data;
	}

	public ParticleSystem[] GetParticle()
	{
		return particleList;
	}

	public Int32 GetParticleNum() { return particleList.Length; }

	// 色の更新
	public void SetColor(Int32 _index, Color _startColor)
	{
		data[_index].startColor = _startColor;
	}

	// 色の取得
	public Color GetColor(Int32 _index)
	{
		return data[_index].startColor.color;
	}

	public void FadeOut(Single _speed)
	{
		// No shown code resets isFadeOut, so the fade continues for as long as the object exists.
		isFadeOut = true;
		fadeOutSpeed = _speed;
	}
}
