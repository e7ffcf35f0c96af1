/*
 * Plays the tournament victory sequence as one coroutine started by Play. It sets the fade sprite,
 * navigator backdrop and winner name to zero alpha and waits the given delay. It then fades them
 * in, lowers the BGM and starts fireworks set by tournament type, followed by the victory effect
 * and sounds. A navigator character speaks a victory line, and touches on the fade sprite advance
 * through the reward dialog, point production and review dialog. Finally everything fades out, the
 * BGM is restored and OnFinishProduction runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class VictoryProduction : MonoBehaviour
{
	[SerializeField, Header("花火")]
	FireWorksManager fireWorksManager;
	[SerializeField, Header("花火フェード")]
	tk2dSpriteController fireWorksManagerFade;
	[SerializeField, Header("優勝エフェクト")]
	ParticleController victoryEffect;
	[SerializeField, Header("優勝高校名背景")]
	tk2dSlicedController victorySchoolNameBack;
	[SerializeField, Header("優勝高校名")]
	TextMeshPro victorySchoolName;
	[SerializeField, Header("ナビゲーターアンカー")]
	Transform navigatorAnchor;
	[SerializeField, Header("キャラ背景")]
	tk2dSpriteController navigatorBack;
	[SerializeField, Header("報酬ダイアログ")]
	TournamentRewardDialog tournamentRewardDialog;

	/// <summary>
	/// Scratch colour shared by the coroutine and every Fade overload; each use reads a colour,
	/// sets its alpha and passes it to iTween straight away.
	/// </summary>
	Color colorTemp;

	System.Action OnFinishProduction;

	public void Play(float _delay , string _tournamentName , System.Action _OnFinishProduction)
	{
		OnFinishProduction = _OnFinishProduction;
		// A second Play while one is running starts another coroutine and replaces the callback.
		StartCoroutine( _TournamentVictory(_delay,_tournamentName) );
	}

	IEnumerator _TournamentVictory(float _time , string _tournamentName )
	{
		// Each element is set to zero alpha, with its running tweens stopped, before it is
		// activated, so nothing shows at full alpha during the delay.
		iTween.Stop( fireWorksManagerFade.gameObject );
		fireWorksManagerFade.ColorA = 0f;
		fireWorksManagerFade.gameObject.SetActive( true );

		iTween.Stop( navigatorBack.gameObject );
		navigatorBack.ColorA = 0f;
		navigatorBack.gameObject.SetActive( true );

		iTween.Stop( victorySchoolNameBack.gameObject );
		victorySchoolNameBack.ColorA = 0f;
		victorySchoolNameBack.gameObject.SetActive( true );

		iTween.Stop( victorySchoolName.gameObject );
		colorTemp = victorySchoolName.color;
		colorTemp.a = 0f;
		victorySchoolName.color = colorTemp;

		victorySchoolName.gameObject.SetActive( true );
		// The winner shown is the school at the tournament pt number stored under
		// TournamentType.MAX.
		victorySchoolName.text = SchoolData.GetSchoolName(GameSaveData.GetTournamentPtNo( GameSaveData.TournamentType.MAX ), SchoolData.SchoolNameType.NORMAL , SchoolData.DataType.TOURNAMENT);

		// 待機
		yield return new WaitForSeconds( _time );

		// The fade sprite goes only to half alpha while the name plate and text become opaque,
		// each over 0.5 s.
		Fade( fireWorksManagerFade, 0.5f, 0.5f );
		Fade( victorySchoolNameBack, 1f, 0.5f );
		Fade( victorySchoolName, 1f, 0.5f );

		// BGM drops to 0.375 here and returns to 0.75 at the end.
		SingletonCustom< AudioManager >.Instance.BgmVolumeChange( 0.375f );
		fireWorksManager.Clear();
		SettingCreateFireworksType();
		fireWorksManager.IsPlay = true;

		yield return new WaitForSeconds( 1.5f );

		victoryEffect.Reset();
		victoryEffect.IsSimulateActive = true;
		victoryEffect.Particle.Play();

		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.TOURNAMENT_VICTORY, false, 0f, 1f, 1f, 0f, false );
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.CHEER_JOY, false, 0f, 1f, 1f, 0f, false );

		yield return new WaitForSeconds( 3f );

		SingletonCustom< CharacterManager >.Instance.Show( 0 , navigatorAnchor.position , CharacterManager.FaceType.SP_1 , 1f, true , 0.5f, SchoolData.GetUniformNo( 0 ,  SchoolData.DataType.TOURNAMENT_OWN ) );
		// The argument says whether the current tournament is national; GetWordData then supplies
		// both the shown word and its voice.
		TournamentManagerWordList.GetRandomVictory( GameSaveData.CheckNowTournamentType( GameSaveData.TournamentType.NATIONAL_COMPE ) );
		SingletonCustom< CharacterManager >.Instance.ShowWord( TournamentManagerWordList.GetWordData().word );
		SingletonCustom< AudioManager >.Instance.VoicePlay( TournamentManagerWordList.GetWordData().voice, false, 0f, 1f, 1f, 1f, false );

		Fade( navigatorBack , 0.5f , 0.5f );

		yield return new WaitForSeconds( 2.5f );

		// The player must touch the fade sprite to continue. It stays active until the end, so it
		// is the touch target for both waits.
		while( !SingletonCustom< TouchManager >.Instance.CheckHitObject( fireWorksManagerFade.gameObject ) )
		{
			yield return null;
		}
		SingletonCustom< CharacterManager >.Instance.Hide( 0f, true , 0.5f);
		SingletonCustom<CharacterManager>.Instance.HideWord();
		Fade( navigatorBack , 0f , 0.5f );

		yield return new WaitForSeconds( 0.5f );

		navigatorBack.gameObject.SetActive( false );

		tournamentRewardDialog.Open( GameSaveData.GetNowTournamentType() , false );

		while( tournamentRewardDialog.IsOpen() )
		{
			yield return null;
		}

		// Points come from REWARD_POINT, indexed by the tournament type's integer value.
		SingletonRuntime< PointGetProduction >.Instance.Play( TournamentRewardDialog.REWARD_POINT[ (int) GameSaveData.GetNowTournamentType() ] , false );

		yield return new WaitForSeconds( 1f );
		ReviewDialog.Show();
		if( ReviewDialog.IsOpen() )
		{
			while( ReviewDialog.IsOpen() )
			{
				yield return null;
			}
		}

		while( !SingletonCustom<TouchManager>.Instance.CheckHitObject( fireWorksManagerFade.gameObject ) )
		{
			yield return null;
		}
		// Fireworks stop spawning and fade over 5 s while the overlays fade to zero alpha over 0.5
		// s; the fade sprite is deactivated only after that wait.
		fireWorksManager.IsPlay = false;
		fireWorksManager.FadeOut( 5f );
		victoryEffect.Particle.Play( false );

		colorTemp = fireWorksManagerFade.Color;
		colorTemp.a = 0f;
		iTween.Stop( fireWorksManagerFade.gameObject );
		iTween.ColorTo( fireWorksManagerFade.gameObject , iTween.Hash(
			iTween.PARAM_LIST.COLOR , colorTemp ,
			iTween.PARAM_LIST.TIME , 0.5f ) );

		colorTemp = victorySchoolNameBack.Color;
		colorTemp.a = 0f;
		iTween.Stop( victorySchoolNameBack.gameObject );
		iTween.ColorTo( victorySchoolNameBack.gameObject , iTween.Hash(
			iTween.PARAM_LIST.COLOR , colorTemp ,
			iTween.PARAM_LIST.TIME , 0.5f ) );

		colorTemp = victorySchoolName.color;
		colorTemp.a = 0f;
		iTween.Stop( victorySchoolName.gameObject );
		iTween.ColorTo( victorySchoolName.gameObject , iTween.Hash(
			iTween.PARAM_LIST.COLOR , colorTemp ,
			iTween.PARAM_LIST.TIME , 0.5f ) );

		SingletonCustom< AudioManager >.Instance.BgmVolumeChange( 0.75f );

		yield return new WaitForSeconds( 0.5f );

		fireWorksManagerFade.gameObject.SetActive( false );
		OnFinishProduction?.Invoke();
	}

    private void SettingCreateFireworksType()
    {
		// Prefectural enables only type 0 at rate 5, regional enables types 0 to 2 at rate 10, and
		// national enables every type at rate 10; other types leave the settings as they were.
		switch (GameSaveData.GetNowTournamentType())
        {
			case GameSaveData.TournamentType.PREFECTURAL_COMPE:
				for (int i = 0; i < fireWorksManager.FireworksTypeNum; i++)
					fireWorksManager.SetIsCreateEffective(i == 0 ? true : false, i);
				fireWorksManager.createRate = 5f;
				break;
			case GameSaveData.TournamentType.REGIONAL_COMPE:
				for (int i = 0; i < fireWorksManager.FireworksTypeNum; i++)
					fireWorksManager.SetIsCreateEffective(i <= 2 ? true : false, i);
				fireWorksManager.createRate = 10f;
				break;
			case GameSaveData.TournamentType.NATIONAL_COMPE:
				for (int i = 0; i < fireWorksManager.FireworksTypeNum; i++)
					fireWorksManager.SetIsCreateEffective(true, i);
				fireWorksManager.createRate = 10f;
				break;
		}
	}

	#region visible

	void Fade( tk2dSpriteController _sprite , float _alpha , float _time = -1f )
	{
		// Only alpha is tweened, keeping the current RGB. A negative time means 0.5 s, and any
		// running tween on the object is stopped first.
		if( _time < 0 ) _time = 0.5f;
		colorTemp = _sprite.Color;
		colorTemp.a = _alpha;
		iTween.Stop( _sprite.gameObject );
		iTween.ColorTo( _sprite.gameObject , iTween.Hash(
			iTween.PARAM_LIST.COLOR , colorTemp ,
			iTween.PARAM_LIST.TIME , _time ) );
	}

	void Fade( tk2dSlicedController _sprite , float _alpha , float _time = -1f )
	{
		if( _time < 0 ) _time = 0.5f;
		colorTemp = _sprite.Color;
		colorTemp.a = _alpha;
		iTween.Stop( _sprite.gameObject );
		iTween.ColorTo( _sprite.gameObject , iTween.Hash(
			iTween.PARAM_LIST.COLOR , colorTemp ,
			iTween.PARAM_LIST.TIME , _time ) );
	}

	void Fade( TextMeshPro _text , float _alpha , float _time = -1f )
	{
		// Same as the sprite overloads, but uses the TextMeshPro colour.
		if( _time < 0 ) _time = 0.5f;
		colorTemp = _text.color;
		colorTemp.a = _alpha;
		iTween.Stop( _text.gameObject );
		iTween.ColorTo( _text.gameObject , iTween.Hash(
			iTween.PARAM_LIST.COLOR , colorTemp ,
			iTween.PARAM_LIST.TIME , _time ) );
	}
	#endregion
}
