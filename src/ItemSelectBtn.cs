/*
 * Shows one item slot: SetData spawns the item model inside the frame button, wires its click to a
 * callback given the slot and item numbers, and sets the lock overlay and a fade for items with
 * none left. OnEnable recomputes the fade from the saved counts each time the slot is shown.
 */
using UnityEngine;

public class ItemSelectBtn : MonoBehaviour
{
	public delegate void BtnCallBack(int _no, int _racketNo);

	Mesh batMesh;
	Material batMaterial;

	float ITEM_SIZE_CORR = 150.0f;

	[SerializeField, Header("フレーム")] tk2dButtonController frame;

	[SerializeField, Header("鍵背景")] GameObject lockObjBack;
	[SerializeField, Header("鍵")] tk2dSprite lockObj;
	[SerializeField, Header("色違いマーク")] GameObject objOtherColorMark;

	[SerializeField, Header("使用可能が0のときのフェード")] tk2dSprite noUseFade;

	ItemData itemObj;

	int btnNo;
	int itemNo;
	bool isUnlock = false;
	bool isOtherColor = false;

	BtnCallBack btnCallBack;

	//MISSION用にobj開いたときにやること
	void OnEnable(){
		if ( itemNo != 0 ){
			if ( isUnlock ){
				// The fade shows when owned minus used is zero or less, e.g. 3 owned and 3 used
				// gives 0. Item number 0 and locked items never show it, and neither does the
				// currently selected item.
				if ( GameSaveData.GetItemHaveNum( itemNo ) - GameSaveData.GetItemUseNum( itemNo ) <= 0 ){
					noUseFade.gameObject.SetActive( true );
				}
				else{
					noUseFade.gameObject.SetActive( false );
				}

				//現在アイテム
				if ( itemNo == GetSelectItemNo(0) ){
					noUseFade.gameObject.SetActive( false );
				}
			}else{
				noUseFade.gameObject.SetActive( false );
			}
		}else{
			noUseFade.gameObject.SetActive( false );
		}
	}

	//ラケット情報ボタンのデータ設定
	public void SetData ( int _no, int _itemNo, BtnCallBack _btnCallBack, bool _unlock ){
		//itemNoがSlotNoに変わったので、それ用の処理
		itemObj = SingletonCustom<ItemListManager>.Instance.InstantiateObj( _no, transform.position, Quaternion.identity, null );
		itemObj.transform.parent = frame.transform;
		//生成したラケットが他のオブジェクトの下にいると非表示に見えてしまうため
		itemObj.transform.SetLocalPositionZ( -1.0f );
		itemObj.transform.SetLocalScale( 0.4f, 0.4f, 0.4f );

		// The click lambda reads btnNo and itemNo when it fires, so it passes the values stored
		// here.
		btnNo = _no;
		itemNo = _itemNo;
		isUnlock = _unlock;

		//ボタンイベントSET
		frame.RemoveClickEvent();
		frame.AddClickEvent ( () =>{
			_btnCallBack( btnNo, itemNo );
		} );

		//初期ロック状態SET
		lockObjBack.gameObject.SetActive( !_unlock );

		//専用ラケットだったら
		if ( GameDataParams.ITEM_REWORD_UNLOCK_DESC.ContainsKey( itemNo ) ){
			//専用ラケットカラー
			lockObj.color = new Color( 0.96f, 1.0f, 0.34f );
		}

		//使用可能数が0だったら
		if ( itemNo != 0 ){
			if ( isUnlock ){
				if ( GameSaveData.GetItemHaveNum( itemNo ) - GameSaveData.GetItemUseNum( itemNo ) <= 0 ){
					noUseFade.gameObject.SetActive( true );
				}
				else{
					noUseFade.gameObject.SetActive( false );
				}
			
				//現在アイテム
				if( itemNo == GetSelectItemNo( 0 ) ){
					noUseFade.gameObject.SetActive( false );
				}
			}else{
				noUseFade.gameObject.SetActive( false );
			}
		}else{
			noUseFade.gameObject.SetActive( false );
		}
	}

	int GetSelectItemNo( int _playerNo ){
		// School edit takes precedence over the game mode, and single mode reads the selection
		// with -1 instead of the player number.
		if ( GameSaveData.IsEditSchoolData() ){
			return GameSaveData.GetSchoolEditSelectItemNo();
		}
		if ( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.SINGLE ) ){
			return GameSaveData.GetSelectItemNo( -1 );
		}
		return GameSaveData.GetSelectItemNo( _playerNo );
	}

	public void SetUnlockData( bool _unlock ){
		lockObjBack.gameObject.SetActive( !_unlock );
	}

	public void Unlock (){
		lockObjBack.gameObject.SetActive ( false );
	}

	public bool IsUnlock () {
		// Reads the overlay's active flag, so it follows SetUnlockData and Unlock rather than the
		// isUnlock field that the fade check uses.
		return !lockObjBack.gameObject.activeSelf;
	}

	public bool IsUnlockOtherColor () {
		return isOtherColor;
	}

	public tk2dButtonController Button () {
		return frame;
	}
}
