/*
 * Fills a dialog with one school's name, uniform material and character plates, each looked up by
 * school number and data type, then opens it through the base dialog. Closing works only while the
 * base class reports its buttons active, and the button sound plays after the close.
 */
using UnityEngine;
using TMPro;
using System;

public class UserSchoolDetailsDialog : SimpleDialogBase
{
	[System.Serializable]
	public struct PitchTypeParam
	{
		public tk2dSprite[] param;
		public GameObject none;
	};

	[SerializeField,Header("選手データ")]
	CharacterDataPlate[] characterDataPlate;
	[SerializeField,Header("学校名")]
	TextMeshPro schoolName;
	[SerializeField,Header("ユニフォーム")]
	MeshRenderer uniformImage;
	[SerializeField, Header("球種")]
	PitchTypeParam[] pitchTypeParamList;

	tk2dSprite sprite;

	Color[] gaugeColor = new Color[]
	{
		new Color( 254 / 255f , 245 / 255f , 000 / 255f , 1f ) ,
		new Color( 255 / 255f , 174 / 255f , 000 / 255f , 1f ) ,
		new Color( 255 / 255f , 127 / 255f , 000 / 255f , 1f ) ,
		new Color( 255 / 255f , 096 / 255f , 0.054f , 1f ) ,
		new Color( 255 / 255f , 036 / 255f , 000 / 255f , 1f ),
	};

	public void OpenDialog( int _schoolNo , SchoolData.DataType _dataType = SchoolData.DataType.OWN)
	{
		schoolName.text = SchoolData.GetSchoolName( _schoolNo, SchoolData.SchoolNameType.NORMAL , _dataType);

		uniformImage.material = SingletonCustom<UniformListManager>.Instance.GetMaterial( SchoolData.GetUniformNo( _schoolNo , _dataType ) , false );
		for( int i = 0 ; i < characterDataPlate.Length ; i ++ )
		{
			// Each plate gets its index and null callbacks before the school's data is set on it.
			characterDataPlate[i].Init(i, null, null, null, null , null );
			characterDataPlate[i].SetCharacterData( _schoolNo, _dataType );
		}

		Open();
	}

	public void ClickCloseBtn()
	{
		if( !IsBtnActive() )
			return;

		Close();
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false );
	}
}
